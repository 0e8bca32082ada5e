using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of associations.
	/// </summary>
  public class AssociationCollection : ModelElementCollectionBaseY<IAssociation>, IAssociationCollection
	{
   }
}
