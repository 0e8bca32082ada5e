namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// The single end from an object to the link object of one of its roles (AssociationEndKind.Link), kept in step with the link object's inner link opposite it.
	/// </summary>
	public class LinkObjectSingleAssociationEndCachePolicy : DirectSingleAssociationEndCachePolicy
	{
		public LinkObjectSingleAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
