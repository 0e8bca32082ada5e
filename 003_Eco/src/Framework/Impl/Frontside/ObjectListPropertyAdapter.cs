/*
 * Presents one object's multi-valued association end as both an object list and an element
 * collection by forwarding every read and write to the member's typed IList, so the list's own
 * logic does each change. Items going into the list pass through ToItem, which gives the .NET
 * object, and items coming out pass through ToObjectInstance, which gives the object instance.
 * Count and both indexers call AutoSubscribe before reading; enumeration, Contains and IndexOf do
 * not. Assign brings the list to a wanted sequence with the fewest removals and inserts the two
 * passes below allow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Adapter for multi-valued association ends, stored or derived: the member as an object
    /// list and an element collection. It reads and changes the list that the member policy gives
    /// (the typed list the model's code sees), so it holds nothing of its own.
    /// </summary>
    public class ObjectListPropertyAdapter : MemberPropertyAdapter, IObjectList, IElementCollection
    {
        public ObjectListPropertyAdapter(Locator locator, MemberFrontsidePolicy memberPolicy)
            : base(locator, memberPolicy)
        {
        }

        #region The list
        /// <summary>
        /// The member's typed list of the model's objects.
        /// </summary>
        private IList List
        {
            // Fetched again on every access, never cached. The cast throws InvalidCastException
            // when the member's value is not an IList.
            get { return (IList)GetAsObject(); }
        }

        /// <summary>
        /// A model object goes through AsIObject and an element through its ObjectInstance; any
        /// other value, like null, gives null.
        /// </summary>
        private static IObjectInstance ToObjectInstance(object item)
        {
            if (item == null)
                return null;
            IEcoObject ecoObject = item as IEcoObject;
            if (ecoObject != null)
                return ecoObject.AsIObject();
            IObject obj = item as IObject;
            return obj == null ? null : obj.ObjectInstance;
        }

        /// <summary>
        /// The .NET object to put in the typed list for an element or object.
        /// </summary>
        private static object ToItem(object value)
        {
            // An element whose instance is missing or is the null instance becomes null, which
            // Assign then skips. Values that are not IObject are passed on unchanged.
            IObject obj = value as IObject;
            if (obj != null)
                return obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance ? null : obj.ObjectInstance.AsObject;
            return value;
        }

        private ICollectionType CollectionType
        {
            get
            {
                // A feature whose type is already a collection type uses it as is. Otherwise an
                // ordered end gets the ordered set type of its element type, and any other end
                // gets the element type's default collection type.
                IClassifier type = MemberPolicy.Feature.Type_;
                ICollectionType collectionType = type as ICollectionType;
                if (collectionType != null)
                    return collectionType;
                IAssociationEnd end = MemberPolicy.Feature as IAssociationEnd;
                if (end != null && end.Ordering == OrderingKind.Ordered)
                    return type.CollectionType.CollectionKinds.OrderedSetType;
                return type.CollectionType;
            }
        }
        #endregion

        #region IElement
        public override IClassifier UmlType
        {
            get { return CollectionType; }
        }

        public override ContentType ContentType
        {
            get { return ContentType.CollectionElement; }
        }

        public override int GetIsEqualHashCode()
        {
            // Each step multiplies by 31 and adds the instance's identity hash, so order matters.
            // For hashes h1 and h2 the result is h1*31+h2. This agrees with IsEqual, which
            // compares instances by reference.
            int hash = 0;
            foreach (object item in List)
                hash = hash * 31 + (item == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(ToObjectInstance(item)));
            return hash;
        }

        /// <summary>
        /// A copy of the list's objects, read-only or not.
        /// </summary>
        public override IElement CloneValue(bool readOnly)
        {
            // The copy holds the instances as they are now; later changes to the member do not
            // reach it.
            List<object> items = new List<object>();
            foreach (object item in List)
                items.Add(ToObjectInstance(item));
            if (readOnly)
                return FrontsidePolicy.VariableFactory.CreateConstant(CollectionType, items.ToArray());
            // A writable copy is an empty variable that is then assigned a constant of the same
            // items.
            IElement result = FrontsidePolicy.VariableFactory.CreateVariable(CollectionType);
            result.Assign(FrontsidePolicy.VariableFactory.CreateConstant(CollectionType, items.ToArray()));
            return result;
        }

        public override IElementCollection GetAsCollection()
        {
            return this;
        }

        /// <summary>
        /// True when the element is a collection of the same objects in the same order.
        /// </summary>
        public override bool IsEqual(IElement element)
        {
            // Anything that is not a collection is unequal. Items are compared by position and by
            // reference of their object instance, so a non-IObject item in the other collection
            // makes it unequal.
            IElementCollection other = element as IElementCollection;
            if (other == null)
                return false;
            IList list = List;
            if (other.Count != list.Count)
                return false;
            for (int i = 0; i < list.Count; i++)
            {
                IObject obj = other[i] as IObject;
                if (obj == null || !object.ReferenceEquals(obj.ObjectInstance, ToObjectInstance(list[i])))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Makes the member hold the objects of the element's collection, in their order.
        /// </summary>
        public override void Assign(IElement element)
        {
            // A null element empties the member.
            if (ReadOnly)
                throw new InvalidOperationException(string.Format("{0}.{1} is read-only", MemberPolicy.Feature.Owner.Name, MemberPolicy.Feature.Name));
            List<object> wanted = new List<object>();
            if (element != null)
            {
                foreach (IElement e in element.GetAsCollection())
                {
                    object item = ToItem(e);
                    if (item != null)
                        wanted.Add(item);
                }
            }
            IList list = List;
            // The first pass walks backward so that removing an item does not shift the indexes
            // still to be visited.
            for (int i = list.Count; i-- > 0; )
                if (!wanted.Contains(list[i]))
                    list.RemoveAt(i);
            // The second pass moves or inserts each wanted item at its position. For [A,B,C] and
            // wanted [C,A], pass one leaves [A,C]; at i=0, C is removed from 1 and inserted at 0,
            // giving [C,A]; at i=1, A is already in place.
            for (int i = 0; i < wanted.Count; i++)
            {
                int index = list.IndexOf(wanted[i]);
                if (index != i)
                {
                    if (index >= 0)
                        list.Remove(wanted[i]);
                    list.Insert(i, wanted[i]);
                }
            }
        }

        public override IList<T> GetAsIList<T>()
        {
            // A new list filled at the time of the call; an item that is not a T makes the cast
            // throw.
            List<T> result = new List<T>();
            foreach (object item in List)
                result.Add((T)item);
            return result;
        }

        /// <summary>
        /// The list itself is the member's value; assigning replaces its objects.
        /// </summary>
        public override object AsObject
        {
            get { return base.AsObject; }
            set
            {
                // A value that is not an element is wrapped as a constant of the member's
                // collection type, so every assignment goes through Assign.
                IElement element = value as IElement;
                if (element == null)
                    element = FrontsidePolicy.VariableFactory.CreateConstant(CollectionType, value);
                Assign(element);
            }
        }
        #endregion

        #region IObjectList
        public int Count
        {
            get
            {
                // AutoSubscribe runs before the read, so a reader that subscribes also hears of
                // later changes to the list.
                AutoSubscribe();
                return List.Count;
            }
        }

        IObjectInstance IObjectList.this[int index]
        {
            get
            {
                AutoSubscribe();
                return ToObjectInstance(List[index]);
            }
        }

        public void Add(IEcoObject value)
        {
            // An IEcoObject that is also an element is converted to its .NET object first;
            // otherwise it is added as given.
            List.Add(value is IObject ? ToItem(value) : value);
        }

        IEnumerator<IObjectInstance> IEnumerable<IObjectInstance>.GetEnumerator()
        {
            IList list = List;
            for (int i = 0; i < list.Count; i++)
                yield return ToObjectInstance(list[i]);
        }

        public bool Contains(IObject value)
        {
            // A null value gives false without reading the list.
            return value != null && List.Contains(ToItem(value));
        }

        public IElement InternalGet(int index)
        {
            return ToObjectInstance(List[index]);
        }

        /// <summary>
        /// A member never holds deleted objects: deleting an object removes its links.
        /// </summary>
        public bool RemoveDeletedObjects
        {
            // Always true. Setting true is accepted and does nothing; setting false throws.
            get { return true; }
            set
            {
                if (!value)
                    throw new InvalidOperationException("The list of an association end never holds deleted objects");
            }
        }

        public IEcoList<T> GetAsEcoList<T>() where T : class, IEcoObject
        {
            // The member's list itself is returned, not a copy, so changes made through it change
            // the member. The cast throws when that list is not an IEcoList<T>.
            return (IEcoList<T>)List;
        }
        #endregion

        #region IElementCollection
        public IElement this[int index]
        {
            get
            {
                AutoSubscribe();
                return ToObjectInstance(List[index]);
            }
            // The element is converted with ToItem before it is stored, the same as in Add and
            // Insert.
            set { List[index] = ToItem(value); }
        }

        public ICollectionType UmlCollectionType
        {
            get { return CollectionType; }
        }

        public void Add(IElement value)
        {
            List.Add(ToItem(value));
        }

        public void Insert(int index, IElement value)
        {
            List.Insert(index, ToItem(value));
        }

        public void Remove(IElement value)
        {
            List.Remove(ToItem(value));
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public void Clear()
        {
            List.Clear();
        }

        public bool Contains(IElement value)
        {
            return value != null && List.Contains(ToItem(value));
        }

        public int IndexOf(IElement value)
        {
            return value == null ? -1 : List.IndexOf(ToItem(value));
        }

        /// <summary>
        /// The member's objects are loaded with the member.
        /// </summary>
        public void EnsureRange(int fromIndex, int toIndex)
        {
            // Both indexes are ignored: for a stored end the whole member is loaded, and any other
            // policy loads nothing.
            MultAssociationEndFrontsidePolicy stored = MemberPolicy as MultAssociationEndFrontsidePolicy;
            if (stored != null)
                stored.EnsureContentsCurrent(Locator);
        }

        public void CopyTo(Array array, int index)
        {
            IList list = List;
            for (int i = 0; i < list.Count; i++)
                array.SetValue(ToObjectInstance(list[i]), index + i);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            // The locator is the lock object, so adapters of the same object share it.
            get { return Locator; }
        }

        public IEnumerator GetEnumerator()
        {
            // Count is read again on every step, so a change made during enumeration shows up
            // instead of throwing.
            IList list = List;
            for (int i = 0; i < list.Count; i++)
                yield return ToObjectInstance(list[i]);
        }
        #endregion
    }
}
