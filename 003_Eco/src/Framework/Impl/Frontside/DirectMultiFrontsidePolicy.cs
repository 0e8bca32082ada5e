using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a multi-valued end whose opposite end is single-valued, such as
    /// Person.OwnedBuildings opposite Building.Owner. The list is held by the cache; it is changed
    /// by setting the opposite end of each object added or removed, which the cache keeps in step,
    /// and an ordered end keeps its order through the order numbers of that opposite end.
    /// </summary>
    public class DirectMultiFrontsidePolicy : MultAssociationEndFrontsidePolicy
    {
        public DirectMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        /// <summary>
        /// The current members, as locators, in the list's order.
        /// </summary>
        protected List<Locator> GetLocators(Locator locator)
        {
            List<Locator> result = new List<Locator>();
            foreach (Locator l in GetEnsuredCurrentList(locator))
                result.Add(l);
            return result;
        }

        /// <summary>
        /// Links target to the object; the link is made from the target's side.
        /// </summary>
        protected virtual void Link(Locator locator, Locator target)
        {
            GetCache().SetCurrentValue(target, AssociationEnd.OppositeEnd, locator);
        }

        /// <summary>
        /// Removes the link between the object and target.
        /// </summary>
        protected virtual void Unlink(Locator locator, Locator target)
        {
            GetCache().SetCurrentValue(target, AssociationEnd.OppositeEnd, null);
        }

        /// <summary>
        /// Gives the members the order of wanted. An ordered end keeps it in the order numbers of
        /// the opposite end; an unordered end keeps the order in which the links were made, so the
        /// members from the first one out of place on are linked again in the wanted order.
        /// </summary>
        protected virtual void PutInOrder(Locator locator, List<Locator> wanted)
        {
            if (wanted.Count == 0)
                return;
            if (AssociationEnd.Ordering == OrderingKind.Ordered)
            {
                MemberFrontsidePolicy oppositePolicy = GetOppositePolicy(wanted[0]);
                if (oppositePolicy != null)
                    Reorder(wanted, oppositePolicy);
                return;
            }
            List<Locator> current = GetLocators(locator);
            int first = 0;
            while (first < wanted.Count && first < current.Count && object.ReferenceEquals(wanted[first], current[first]))
                first++;
            if (first >= wanted.Count)
                return;
            Eco.Subscription.Publisher.StartDelayingEvents();
            try
            {
                for (int i = first; i < wanted.Count; i++)
                {
                    Unlink(locator, wanted[i]);
                    Link(locator, wanted[i]);
                }
            }
            finally
            {
                Eco.Subscription.Publisher.StopDelayingEvents();
            }
        }

        private Locator GetEnsuredTarget(Locator locator, object value)
        {
            EnsureWritable(locator);
            Locator target = ToLocator(locator, value);
            if (target == null)
                throw new ArgumentNullException("value", string.Format("null cannot be put in {0}.{1}", Feature.Owner.Name, Feature.Name));
            return target;
        }

        public override int Add(Locator locator, object value)
        {
            Locator target = GetEnsuredTarget(locator, value);
            IList current = GetEnsuredCurrentList(locator);
            int index = current.IndexOf(target);
            if (index >= 0)
                return index;
            Link(locator, target);
            return GetEnsuredCurrentList(locator).IndexOf(target);
        }

        public override void Insert(Locator locator, int index, object value)
        {
            Locator target = GetEnsuredTarget(locator, value);
            List<Locator> wanted = GetLocators(locator);
            bool linked = wanted.Remove(target);
            if (index < 0 || index > wanted.Count)
                throw new ArgumentOutOfRangeException("index");
            if (!linked)
                Link(locator, target);
            wanted.Insert(index, target);
            PutInOrder(locator, wanted);
        }

        public override void Remove(Locator locator, object value)
        {
            EnsureWritable(locator);
            Locator target = ToLocator(locator, value);
            if (target == null || !GetEnsuredCurrentList(locator).Contains(target))
                return;
            Unlink(locator, target);
            PutInOrder(locator, GetLocators(locator));
        }

        public override void RemoveAt(Locator locator, int index)
        {
            EnsureWritable(locator);
            List<Locator> current = GetLocators(locator);
            if (index < 0 || index >= current.Count)
                throw new ArgumentOutOfRangeException("index");
            Unlink(locator, current[index]);
            PutInOrder(locator, GetLocators(locator));
        }

        public override void Clear(Locator locator)
        {
            EnsureWritable(locator);
            foreach (Locator target in GetLocators(locator))
                Unlink(locator, target);
        }

        public override void SetItem(Locator locator, int index, object value)
        {
            Locator target = GetEnsuredTarget(locator, value);
            List<Locator> current = GetLocators(locator);
            if (index < 0 || index >= current.Count)
                throw new ArgumentOutOfRangeException("index");
            if (object.ReferenceEquals(current[index], target))
                return;
            Unlink(locator, current[index]);
            Insert(locator, Math.Min(index, GetCount(locator)), target);
        }
    }
}
