using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a single-valued end of a one-to-one association that is stored with this object:
    /// setting it also unlinks the object that the new target pointed back at.
    /// </summary>
    public class DirectSingleSingleEmbeddedFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public DirectSingleSingleEmbeddedFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }
    }
}
