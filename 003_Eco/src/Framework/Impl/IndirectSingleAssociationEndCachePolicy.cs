namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// A single-valued role of an association with an association class; the link objects store the link, and this end, kept in step with them, is not stored itself.
	/// </summary>
	public class IndirectSingleAssociationEndCachePolicy : DirectSingleAssociationEndCachePolicy
	{
		public IndirectSingleAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
