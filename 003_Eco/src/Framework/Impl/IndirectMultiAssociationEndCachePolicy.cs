namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// A multi-valued role of an association with an association class. Its list is kept in step with the link objects' inner links, which point at its members, like a direct end.
	/// </summary>
	public class IndirectMultiAssociationEndCachePolicy : DirectMultiAssociationEndCachePolicy
	{
		public IndirectMultiAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
