/*
 * Frontside policy for a derived many-valued association end. Reading the member returns a list
 * adapter made by a factory. The factory is closed over the end's element type at run time and
 * cached after first use. The property adapter is an ObjectListPropertyAdapter, and writes still
 * throw through the base class.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;

namespace Eco.Framework.Impl.Frontside {
	
	public class DerivedMultilinkFrontsidePolicy : DerivedMemberFrontsidePolicy {

		#region constructor
		public DerivedMultilinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(assocEnd, owner) {
		    AssociationEnd = assocEnd;
		}
		#endregion

		#region fields
        private IFrontsideDerivedAdapterFactory m_Factory;
        public IAssociationEnd AssociationEnd { get; private set; }
		#endregion

        #region public methods
        public IFrontsideDerivedAdapterFactory GetFactory()
        {
            if (m_Factory == null)
            {
                // When the end's class has no object type, DefaultLoopback is used as the element
                // type. MakeGenericType throws if the chosen type breaks the class and IEcoObject
                // constraint.
                Type elementType = AssociationEnd.Class_.ObjectType;
                if (elementType == null)
                    elementType = typeof(DefaultLoopback);
                Type generic = typeof(FrontSideDerivedAdapterFactory<>).MakeGenericType(elementType);
                m_Factory = (IFrontsideDerivedAdapterFactory)Activator.CreateInstance(generic);
                
            }
            return m_Factory;

        }
        public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator)
        {
            return new ObjectListPropertyAdapter(locator, this);
        }

        public override object RetrieveMemberValue(DefaultFrontsideLocator locator)
        {
            // Each read builds a new adapter, and that adapter queries the derived value again on
            // every access.
            return GetFactory().Make(locator, this);
        }
		#endregion
	}
}
