/*
 * Provides the demo's object space: it builds one type system service, shared by every instance,
 * from this class's type, and writes all dirty objects to persistence when asked.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Handles.SL;
using Eco.Silverlight.ObjectRepresentation;
using Eco.Silverlight.Services;
using Eco.Silverlight.Contexts;
using EcoSilverlightDemo.Model;using Eco.UmlCodeAttributes;
using Eco.Services;

namespace EcoSilverlightDemo
{
	[EcoSpace]
	public class EcoSilverlightDemoEcoSpace : Eco.Handles.DefaultEcoSpace
	{
		/// <summary>
		/// Built lazily on the first request and then reused by every instance.
		/// </summary>
		private static ITypeSystemService c_TypeSystemProvider;
		protected Package1.Package1Package IncludeEcoPackage_Package1_Package1Package;
		
		#region Constructors and initialization

		/// <summary>
		/// Initializes a new instance of a EcoSilverlightDemoEcoSpace object.
		/// </summary>
		public EcoSilverlightDemoEcoSpace()
		{
			InitializeComponent();
		}

		public static ITypeSystemService GetTypeSystemService()
		{
			if (c_TypeSystemProvider == null)
			{
				lock (typeof(EcoSilverlightDemoEcoSpace))
				{
					// Checked again under the lock so two threads that both saw null do not each
					// build a service.
					if (c_TypeSystemProvider == null)
						c_TypeSystemProvider = MakeTypeService(typeof(EcoSilverlightDemoEcoSpace));
				}
			}
			return c_TypeSystemProvider;
		}

		protected override ITypeSystemService GetTypeSystemProvider()
		{
			return EcoSilverlightDemoEcoSpace.GetTypeSystemService();
		}

		public void UpdateDatabase()
		{
			// Returns without doing anything when persistence or the dirty list is absent.
			if (this.Persistence != null && this.DirtyList != null)
			{
				Persistence.UpdateDatabaseWithList(this.DirtyList.AllDirtyObjects());
			}
		}

		/// <summary>
		/// Does nothing. Support for Silverlight
		/// </summary>
		private void InitializeComponent()
		{
		}
		
		#endregion
	}
}
