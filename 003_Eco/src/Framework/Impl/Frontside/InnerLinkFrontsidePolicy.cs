using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of an end of an association class that leads from a link object to one of the
    /// objects it links. The link object is made with both ends set; setting one later moves the
    /// link to another object, and the cache keeps the opposite end in step.
    /// </summary>
    public class InnerLinkFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public InnerLinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }
    }
}
