using System.ComponentModel;
using System.Drawing;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Framework;
using Eco.Support;
using Eco.Subscription;
using Eco.Globalization;

namespace Eco.Handles
{
	/// <summary>
	/// This may seem a bit strange - in interface, a Component that wraps a collection. However, we need this
	/// since we want to localize this whole thing.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(OclVariables))]
	[LocalizableCategory(typeof(OclVariables), "ComponentCategoryHandles")]
	public sealed class OclVariables : Component, IOclVariables
	{
		/// <summary>
		/// Created once in the constructor with this component as owner and never replaced, so
		/// designer-serialized content always lands in the same collection.
		/// </summary>
		readonly private OclVariableCollection oclVariableCollection;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyOclVariableCollection")]
		public OclVariableCollection OclVariableCollection
		{
			get
			{
				return oclVariableCollection;
			}
		}

		#region IOclVariables Members

		IExternalVariableList IOclVariables.VariableList
		{
			get
			{
				return oclVariableCollection;
			}
		}

		/// <summary>
		/// Always visits every variable, even after a match, because the result is ORed into a flag
		/// rather than returned early.
		/// </summary>
		internal bool LinksToHandle(ElementHandle handle)
		{
			bool result = false;
			for (int i = 0; i < oclVariableCollection.Count; i++)
			{
				result = result || oclVariableCollection[i].LinksToHandle(handle);
			}
			return result;
		}

		#endregion


		/// <summary>
		/// The collection is built before anyone can read OclVariableCollection, so the property
		/// never returns null.
		/// </summary>
		public OclVariables()
			: base()
		{
			oclVariableCollection = new OclVariableCollection(this);
		}
	}
}
