/*
 * Keeps an ObservableCollection of T in step with the collection result of an attribute
 * expression, patching it with inserts, removals and moves instead of replacing it, so bound
 * controls see item-level changes. Each update compares the new elements with a map from element
 * to position saved from the previous update. Results with a repeated element, non-collection
 * results, and first updates are handled by clearing the list instead.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using Eco.Subscription;
using Eco.ObjectRepresentation;

using Eco.Services;
using System.ComponentModel;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Represents a collection attribute (in a viewmodelclass) that may be sorted, expanded and changed 
    /// and maintained and bound to a control.
    /// </summary>
    public class VMNativeTypeCollection<T> : VMNativeTypeBase
    {
        /// <summary>
        /// Element-to-index map of the last applied result, keyed by element equality; an empty map
        /// makes the next update start from a cleared list.
        /// </summary>
        Dictionary<IElement, int> _olddict = new Dictionary<IElement, int>(ElementEqualHash.GenericEqualityComparer);
        /// <summary>
        /// The same list instance lives as long as the member, so bindings made to TypedList stay
        /// attached across updates.
        /// </summary>
        ObservableCollection<T> _typedList = new ObservableCollection<T>();

        /// <summary>
        /// Always passes readOnly true, so the Value setter never assigns to a collection
        /// attribute.
        /// </summary>
        public VMNativeTypeCollection(VMClass owner, string name, string expression, IClassifier classifierOnAttribute) :
            base(owner, name, expression, true /*ReadOnly, since the collection is attribute may not be Assigned/changed, it may be expanded*/, classifierOnAttribute)
        {
        }

        protected override void NotifyChange(IElement orgvalue, IElement result)
        {
            OnCollectionChanged(orgvalue, result);
        }

        private void OnCollectionChanged(IElement orgcollection, IElement iElement)
        {
            ObservableCollection<T> typedList = TypedList;

            if (iElement is IElementCollection)
            {
                IElementCollection info = iElement as IElementCollection;

                // When the element type has no CLR type the list is left unchanged and the saved
                // map is not updated.
                if ((ClassifierOnAttribute as ICollectionType).ElementType.ObjectType == null)
                    return;

                Dictionary<IElement, int> newdict = new Dictionary<IElement, int>(ElementEqualHash.GenericEqualityComparer);
                int nodenumber = 0;
                if (info != null)
                {
                    foreach (IElement g in info)
                    {
                        // A value that occurs twice (a bag or sequence) cannot be a key, so the list
                        // is rebuilt in order; an empty _olddict makes the next update rebuild it too.
                        if (newdict.ContainsKey(g))
                        {
                            typedList.Clear();
                            foreach (IElement e in info)
                                typedList.Add((T)e.AsObject);
                            _olddict = new Dictionary<IElement, int>(ElementEqualHash.GenericEqualityComparer);
                            return;
                        }
                        newdict.Add(g, nodenumber);
                        nodenumber++;
                    }
                }

                // Clearing when the old map is empty lets the insert loop below rebuild the whole
                // list, since every element then counts as new.
                if (newdict.Count == 0 || _olddict.Count == 0)
                    typedList.Clear();

                // Inserts each element not seen last time at its new index.
                foreach (KeyValuePair<IElement, int> vk in newdict)
                {
                    if (!_olddict.ContainsKey(vk.Key))
                        typedList.Insert(vk.Value, (T)vk.Key.AsObject);
                }

                // Removes elements that are gone from the new result.
                foreach (KeyValuePair<IElement, int> vk in _olddict)
                {
                    if (!newdict.ContainsKey(vk.Key))
                        typedList.Remove((T)vk.Key.AsObject);
                }

                // Moves each surviving element whose index changed by removing and re-inserting
                // it; for example old a:0, b:1, c:2 and new c, a first removes b, then moves c to
                // 0, giving c, a.
                foreach (KeyValuePair<IElement, int> vk in newdict)
                {
                    int oldnodenumber;
                    if (_olddict.TryGetValue(vk.Key, out oldnodenumber))
                    {
                        if (oldnodenumber != vk.Value)
                        {
                            typedList.Remove((T)vk.Key.AsObject);
                            typedList.Insert(vk.Value, (T)vk.Key.AsObject);
                        }
                    }
                }
                // Saved as the baseline for the next diff.
                _olddict = newdict;
            }
            else
            {
                // A result that is not a collection, null included, empties the list and resets
                // the baseline.
                typedList.Clear();
                _olddict = new Dictionary<IElement, int>(ElementEqualHash.GenericEqualityComparer);
            }
        }

        public ObservableCollection<T> TypedList
        {
            get { return _typedList; }
        }
    }
}
