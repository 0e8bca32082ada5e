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

		/// <summary>
		/// Also keeps the roles in step: the object held by the link object's other inner link
		/// loses the old target from its role and gains the new one, and so do the targets' roles
		/// opposite.
		/// </summary>
		public override void SetCurrentValue(CacheLocator locator, object value)
		{
			CacheLocator oldTarget = (CacheLocator)GetContents(locator);
			base.SetCurrentValue(locator, value);
			IAssociationEnd role = AssociationEnd.MainAssociationEnd;
			CacheLocator other = (CacheLocator)Cache.GetMemberPolicy(role.OppositeEnd.AssociationClassEndPointingHere).GetContents(locator);
			if (other == null || object.ReferenceEquals(oldTarget, value))
				return;
			AssociationEndCachePolicy rolePolicy = (AssociationEndCachePolicy)Cache.GetMemberPolicy(role);
			AssociationEndCachePolicy oppositeRolePolicy = (AssociationEndCachePolicy)Cache.GetMemberPolicy(role.OppositeEnd);
			if (oldTarget != null)
			{
				rolePolicy.Unlink_Current(oldTarget, other);
				oppositeRolePolicy.Unlink_Current(other, oldTarget);
			}
			if (value != null)
			{
				rolePolicy.LinkTo_Current((CacheLocator)value, other);
				oppositeRolePolicy.LinkTo_Current(other, (CacheLocator)value);
			}
		}
	}
}
