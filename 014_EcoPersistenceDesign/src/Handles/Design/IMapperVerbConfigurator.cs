using System.ComponentModel;
using Eco.Persistence.Configuration;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Sets up the database configuration of a persistence mapper for one database engine; the
	/// designer offers each registered configurator as a verb.
	/// </summary>
	public interface IMapperVerbConfigurator
	{
		/// <summary>The text of the verb.</summary>
		string Caption();
		/// <summary>The type of mapper that the configurator sets up.</summary>
		object PersistenceMapperType();
		/// <summary>Applies the engine's settings to the configuration.</summary>
		void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig);
		/// <summary>True where the verb applies to the component.</summary>
		bool IsVerbFor(Component component);
	}
}
