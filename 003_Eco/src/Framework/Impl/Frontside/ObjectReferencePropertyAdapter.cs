using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Adapter for single-valued association ends: the value is the object linked to, or null.
    /// </summary>
    public class ObjectReferencePropertyAdapter : MemberPropertyAdapter
    {
        public ObjectReferencePropertyAdapter(Locator locator, MemberFrontsidePolicy memberPolicy)
            : base(locator, memberPolicy)
        {
        }

        /// <summary>
        /// The object linked to, as an IObjectInstance, or null.
        /// </summary>
        public IObjectInstance ObjectInstance
        {
            get
            {
                object value = GetAsObject();
                if (value == null)
                    return null;
                IObjectProvider provider = value as IObjectProvider;
                if (provider != null)
                    return provider.AsIObject().ObjectInstance;
                IObject obj = value as IObject;
                return obj == null ? null : obj.ObjectInstance;
            }
        }

        public override int GetIsEqualHashCode()
        {
            IObjectInstance obj = ObjectInstance;
            return obj == null ? 0 : obj.GetIsEqualHashCode();
        }

        public override ContentType ContentType
        {
            get { return ContentType.Object; }
        }

        /// <summary>
        /// The object linked to, or the null reference of the end's class.
        /// </summary>
        public override IElement CloneValue(bool readOnly)
        {
            IObjectInstance obj = ObjectInstance;
            if (readOnly)
                return FrontsidePolicy.VariableFactory.CreateConstant(UmlType, obj);
            IElement result = FrontsidePolicy.VariableFactory.CreateVariable(UmlType);
            if (obj != null)
                result.Assign(obj);
            return result;
        }

        /// <summary>
        /// A collection of the object linked to; empty when there is none.
        /// </summary>
        public override IElementCollection GetAsCollection()
        {
            IObjectInstance obj = ObjectInstance;
            object[] elements = obj == null ? new object[0] : new object[] { obj };
            return (IElementCollection)FrontsidePolicy.VariableFactory.CreateConstant(UmlType.CollectionType.CollectionKinds.OrderedSetType, elements);
        }

        public override bool IsEqual(IElement element)
        {
            IObjectInstance mine = ObjectInstance;
            IObject other = element as IObject;
            IObjectInstance theirs = other == null ? null : other.ObjectInstance;
            if (theirs != null && theirs.IsNullInstance)
                theirs = null;
            if (element != null && other == null)
            {
                ObjectReferencePropertyAdapter reference = element as ObjectReferencePropertyAdapter;
                if (reference == null)
                    return false;
                theirs = reference.ObjectInstance;
            }
            return object.ReferenceEquals(mine, theirs);
        }

        /// <summary>
        /// Links the object that the element holds (an object, a reference or null).
        /// </summary>
        public override void Assign(IElement element)
        {
            if (element == null)
            {
                AsObject = null;
                return;
            }
            ObjectReferencePropertyAdapter reference = element as ObjectReferencePropertyAdapter;
            if (reference != null)
            {
                AsObject = reference.ObjectInstance;
                return;
            }
            IObject obj = element as IObject;
            if (obj != null)
                AsObject = obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance ? null : obj.ObjectInstance;
            else
                AsObject = element.AsObject;
        }

        /// <summary>
        /// Takes an object, an IObject of one, or null; an IObject is set as its .NET object, so
        /// that the class's own setter can take it.
        /// </summary>
        public override object AsObject
        {
            get { return base.AsObject; }
            set
            {
                IObject obj = value as IObject;
                if (obj != null)
                    value = obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance ? null : obj.ObjectInstance.AsObject;
                base.AsObject = value;
            }
        }

        public override IList<T> GetAsIList<T>()
        {
            List<T> result = new List<T>();
            object value = GetAsObject();
            if (value != null)
                result.Add((T)value);
            return result;
        }
    }
}
