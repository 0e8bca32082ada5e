/*
 * Adds design-time Firebird support to the persistence handle designer. The designer's static
 * constructor runs once, before the type is first used. It registers a Firebird configurator and a
 * connection validator with shared registries, and it adds four Firebird attribute mappers to the
 * global mapper list. Each newly created component is then set up through that same configurator,
 * which names the Firebird mapper type and fills in the SQL database config.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Eco.Persistence.Configuration;
using Eco.Handles.Design;
using Eco.Persistence;

namespace Eco.Persistence.Design
{
	//
	// FIREBIRD
	//

	class FirebirdConfiguratorFirebirdClient : IMapperVerbConfigurator
	{
		public string Caption()
		{
			return PersistenceStringRes.sFirebirdSetup;
		}

		public object PersistenceMapperType()
		{
			return typeof ( PersistenceMapperFirebird );
		}

		public void ConfigureBackend( SqlDatabaseConfig sqlDatabaseConfig )
		{
			PersistenceMapperFirebird.InitializeSqlDatabaseConfig ( sqlDatabaseConfig );
		}

		public bool IsVerbFor ( System.ComponentModel.Component component )
		{
			// Returns true for any component, so this configurator is offered whatever component
			// is selected.
			return true;
		}
	}

	public class FirebirdPersistenceMapperDesigner : PersistenceHandleDesigner
	{
		static FirebirdPersistenceMapperDesigner()
		{
			RegisterConfigurators ();
			RegisterValidators ();

			// Each entry links a type name key for the Firebird engine, such as System.Decimal, to
			// the mapper class used to store values of that type.
			DatabaseEngineInitializer.AttributeMapperList.Add ( new MapperDefinition ( DataBaseEngine.Firebird, "StringAsText", typeof ( Eco.Persistence.Firebird.StringAsBlob ) ) );
			DatabaseEngineInitializer.AttributeMapperList.Add ( new MapperDefinition ( DataBaseEngine.Firebird, "System.Byte[]", typeof ( Eco.Persistence.Firebird.ByteArrayAsBlob ) ) );
			DatabaseEngineInitializer.AttributeMapperList.Add ( new MapperDefinition ( DataBaseEngine.Firebird, "System.Decimal", typeof ( Eco.Persistence.Firebird.DecimalAsDecimal ) ) );
			DatabaseEngineInitializer.AttributeMapperList.Add ( new MapperDefinition ( DataBaseEngine.Firebird, "System.Int64", typeof ( Eco.Persistence.Firebird.Int64AsBigInt ) ) );
		}

		//
		// FormValidators
		//

		static void RegisterValidators()
		{
			FormValidator.Registry.Add ( new PMapperFirebirdValidator () );
		}


		static void RegisterConfigurators()
		{
			PersistenceHandleDesigner.RegisterConfigurator ( new FirebirdConfiguratorFirebirdClient () );
		}

		public override void InitializeNewComponent ( System.Collections.IDictionary defaultValues )
		{
			base.InitializeNewComponent ( defaultValues );

			// Runs only after the base initialization has handled the designer default values.
			base.InitializeComponent ( new FirebirdConfiguratorFirebirdClient () );
		}
	}

	//
	// FormValidators
	//

	public class PMapperFirebirdValidator : IFormValidator
	{
		#region IFormValidator Members

		public void ValidateComponent( FormValidatorArgs args )
		{
			FirebirdSql.Data.FirebirdClient.FbConnection conn = args.Component as FirebirdSql.Data.FirebirdClient.FbConnection;
			if ( conn != null )
			{
				// A hint is added only when the connection string is empty; any non-empty string
				// passes. Components that are not an FbConnection give a null from the cast above
				// and are skipped.
				if ( conn.ConnectionString.Length == 0  )
					args.Report.AddHint ( conn, PersistenceStringRes.ConnectionStringNotSet );
			}
		}

		#endregion
	}
}
