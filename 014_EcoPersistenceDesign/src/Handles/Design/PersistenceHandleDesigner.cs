using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Eco.Persistence;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Designer of a persistence mapper component: each registered configurator that fits the
	/// component is offered as a verb, which sets up the mapper's database configuration.
	/// </summary>
	public class PersistenceHandleDesigner : ComponentDesigner
	{
		private static readonly List<IMapperVerbConfigurator> m_Configurators = new List<IMapperVerbConfigurator>();

		/// <summary>Adds a configurator to those that every such designer offers.</summary>
		public static void RegisterConfigurator(IMapperVerbConfigurator configurator)
		{
			m_Configurators.Add(configurator);
		}

		private bool Fits(IMapperVerbConfigurator configurator)
		{
			Type mapperType = configurator.PersistenceMapperType() as Type;
			return mapperType != null && mapperType.IsInstanceOfType(Component) && configurator.IsVerbFor((Component)Component);
		}

		/// <summary>Applies the configurator to the mapper's SqlDatabaseConfig, where it fits the component.</summary>
		protected void InitializeComponent(IMapperVerbConfigurator configurator)
		{
			PersistenceMapperAdo2 mapper = Component as PersistenceMapperAdo2;
			if (mapper != null && Fits(configurator))
				configurator.ConfigureBackend(mapper.SqlDatabaseConfig);
		}

		/// <summary>One verb for each registered configurator that fits the component.</summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = new DesignerVerbCollection();
				foreach (IMapperVerbConfigurator configurator in m_Configurators)
				{
					IMapperVerbConfigurator current = configurator;
					if (Fits(current))
						verbs.Add(new DesignerVerb(current.Caption(), delegate { InitializeComponent(current); }));
				}
				return verbs;
			}
		}
	}
}
