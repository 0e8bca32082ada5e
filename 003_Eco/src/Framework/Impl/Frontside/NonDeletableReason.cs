using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Has info about why an object is not deletable. Currently only used
    /// for association related reasons.
    /// </summary>
    public class NonDeletableReason : INonDeletableReason
    {
        #region INonDeletableReason Members

        public IObjectInstance Obj { get; private set; }

        public IAssociationEnd AssociationEnd { get; private set; }

        #endregion

        /// <summary>
        /// Records the object and the association end that together block deletion. Both are stored
        /// as given; null is not checked here.
        /// </summary>
        public NonDeletableReason(IObjectInstance obj, IAssociationEnd associationEnd)
        {
            Obj = obj;
            AssociationEnd = associationEnd;
        }
    }
}
