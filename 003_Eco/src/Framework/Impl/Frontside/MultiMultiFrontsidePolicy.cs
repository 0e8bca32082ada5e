using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a multi-valued end whose opposite end is multi-valued too. Each link is an object of
    /// the association's class, so it is kept as the end opposite a single one is.
    /// </summary>
    public class MultiMultiFrontsidePolicy : IndirectMultiSingleFrontsidePolicy
    {
        public MultiMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }
    }
}
