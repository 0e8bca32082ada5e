namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// The end from an object to the link objects of one of its roles (AssociationEndKind.Link). Its list is kept in step with the link objects' inner links opposite it, like a direct end.
	/// </summary>
	public class LinkObjectMultiAssociationEndCachePolicy : DirectMultiAssociationEndCachePolicy
	{
		public LinkObjectMultiAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
