namespace Eco.Framework.Impl
{
	using Eco.UmlRt;

	/// <summary>
	/// A single-valued end of an association without an association class: the link is the
	/// end's own value, kept in step with the end opposite.
	/// </summary>
	public class DirectSingleAssociationEndCachePolicy : SingleAssociationEndCachePolicy
	{
		public DirectSingleAssociationEndCachePolicy(ClassCachePolicy owner, IAssociationEnd associationEnd, int memberContentIndex, int flagIndex)
			: base(owner, associationEnd, memberContentIndex, flagIndex)
		{
		}
	}
}
