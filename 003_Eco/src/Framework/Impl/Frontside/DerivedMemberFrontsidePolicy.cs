/*
 * Base for frontside policies of derived members. The constructor captures the derived member
 * manager reached through the owning class policy's owner. Reads go from RetrieveMemberValue
 * through GetDerivedValue to that manager, and applying a value always throws.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    public abstract class DerivedMemberFrontsidePolicy : MemberFrontsidePolicy
    {

        override public void ApplyMemberValue(Eco.Cache.Locator locator, object value, bool CallerStateMachine)
        {
            // Every write through this policy fails with InvalidOperationException, so derived
            // members cannot be set here.
            throw new System.InvalidOperationException("Member is derived");
        }

        #region constructor
        IDerivedMemberManager m_DerivedMemberManager = null;
        public DerivedMemberFrontsidePolicy(IStructuralFeature feature, ClassFrontsidePolicy owner)
            : base(feature, owner)
        {
            m_DerivedMemberManager = owner.Owner.DerivedMemberManager;
            m_StructuralFeature = feature;
        }
        #endregion

        private readonly IStructuralFeature m_StructuralFeature;
        override public IStructuralFeature Feature
        {
            get { return m_StructuralFeature; }
        }

        public object GetDerivedValue(Eco.Cache.Locator locator)
        {
            // The locator is cast to IObject and then to IFeatured, and either cast throws if the
            // locator does not implement that interface. The property for this feature is handed
            // to the manager, whose result is the value.
            return m_DerivedMemberManager.GetMemberValue(((IFeatured)(IObject)locator).Properties[Feature]);
        }

        public override object RetrieveMemberValue(DefaultFrontsideLocator locator)
        {
            return GetDerivedValue(locator);
        }
    }
}
