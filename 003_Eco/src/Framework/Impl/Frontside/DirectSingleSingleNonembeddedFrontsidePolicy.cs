using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a single-valued end of a one-to-one association that is stored with the object at
    /// the other end: setting it sets that object's end.
    /// </summary>
    public class DirectSingleSingleNonembeddedFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public DirectSingleSingleNonembeddedFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }
    }
}
