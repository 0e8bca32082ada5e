/*
 * Shared base for association ends that hold many objects. Each read calls EnsureContentsCurrent
 * first and then treats the cache's current value as an IList of locators. Front-end values are
 * turned into locators through FrontsideUtils for Contains and IndexOf, and GetItem returns the
 * item's loopback. RetrieveMemberValue returns a list adapter made by a generic factory built for
 * the element class's .NET type. Subclasses do the changes through the abstract methods and can
 * call Reorder to write order numbers to the single-valued opposite end.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Eco.Cache;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

#endregion using

namespace Eco.Framework.Impl.Frontside
{
    public abstract class MultAssociationEndFrontsidePolicy : AssociationEndFrontsidePolicy
    {
        private IFrontsideAdapterFactory m_Factory = null;
        public MultAssociationEndFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator)
        {
            return new ObjectListPropertyAdapter(locator, this);
        }

        public bool Contains(Locator locator, object value)
        {
            EnsureContentsCurrent(locator);
            IList list = (IList)GetCache().GetCurrentValue(locator, Feature);
            return list.Contains(FrontsideUtils.GetLocatorFromFrontendObject(value));
        }



        /// <summary>
        /// Built once per policy and kept. The FrontSideAdapterFactory&lt;IEcoObject&gt; instance
        /// only supplies the open generic definition, which is then closed over the element type,
        /// so an ObjectType T gives FrontSideAdapterFactory&lt;T&gt;, and DefaultLoopback is used
        /// when ObjectType is null.
        /// </summary>
        private IFrontsideAdapterFactory GetFactory()
        {
            if (m_Factory == null)
            {
                Type type = AssociationEnd.Class_.ObjectType;
                if (type == null)
                    type = typeof(DefaultLoopback);

                object adapter = new FrontSideAdapterFactory<IEcoObject>();
                Type fact = adapter.GetType().GetGenericTypeDefinition().MakeGenericType(type);
                m_Factory = (IFrontsideAdapterFactory)Activator.CreateInstance(fact);
            }
            return m_Factory;
        }


        protected System.Collections.IList GetEnsuredCurrentList(Locator locator)
        {
            EnsureContentsCurrent(locator);

            return (System.Collections.IList)GetCache().GetCurrentValue(locator, Feature);
        }


        public int GetCount(Locator locator)
        {
            return GetEnsuredCurrentList(locator).Count;
        }

        public object GetItem(Locator locator, int index)
        {
            // The cache list holds locators; the front-end object is built through EnsuredLoopBack
            // when needed.
            var list = (DefaultFrontsideLocator)GetEnsuredCurrentList(locator)[index];
            return list.EnsuredLoopBack;
        }

        public int IndexOf(Locator locator, object value)
        {
            // A value that is not a loopback becomes a null locator and is searched for as null.
            return GetEnsuredCurrentList(locator).IndexOf(FrontsideUtils.GetLocatorFromFrontendObject(value));
        }


        /// <summary>
        /// Does nothing for unordered ends. For ordered ones, each locator's order number on the
        /// opposite end is set to its list position, and only changed entries are written and
        /// closed with EndModify: for [X, Y, Z] with numbers 0, 2, 1, Y becomes 1 and Z becomes 2
        /// while X stays untouched.
        /// </summary>
        protected void Reorder(IList<Locator> Locators, MemberFrontsidePolicy singleEndPolicy)
        {
            ICache cache = GetCache();

            if (this.AssociationEnd.Ordering == OrderingKind.Ordered)
                for (int i = 0; i < Locators.Count; ++i)
                {
                    Locator target = Locators[i];
                    if (cache.GetCurrentOrderNo(target, singleEndPolicy.Feature) != i)
                    {
                        cache.SetCurrentOrderNo(target, singleEndPolicy.Feature, i);
                        singleEndPolicy.EndModify(target);
                    }
                }
        }

        public override object RetrieveMemberValue(DefaultFrontsideLocator locator)
        {
            return GetFactory().Make(locator, this);
        }

        /// <summary>
        /// The change methods take front-end values or indices, in the same form as Contains and
        /// IndexOf.
        /// </summary>
        public abstract int Add(Locator locator, object value);

        public abstract void Clear(Locator locator);

        public abstract void Insert(Locator locator, int index, object value);

        public abstract void Remove(Locator locator, object value);

        public abstract void RemoveAt(Locator locator, int index);

        public abstract void SetItem(Locator locator, int index, object value);
    }
}
