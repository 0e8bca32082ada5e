namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// The end of a link object that leads to one of the objects it links (AssociationEndKind.Part); it is stored in the link object and kept in step with the end to link objects opposite it.
	/// </summary>
	public class InnerAssociationEndCachePolicy : DirectSingleAssociationEndCachePolicy
	{
		public InnerAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
