using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a single-valued end whose opposite end is multi-valued, such as Person.Home opposite
    /// Building.Residents: setting it moves the object from the old target's list to the new one's.
    /// </summary>
    public class DirectSingleMultiFrontsidePolicy : SingleAssociationEndFrontsidePolicy
    {
        public DirectSingleMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }
    }
}
