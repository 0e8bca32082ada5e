using System;
using Eco.Cache;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Common part of the policies of stored association ends: the end, its opposite, and the
    /// mapping between the objects the code hands in and the cache's locators.
    /// </summary>
    public abstract class AssociationEndFrontsidePolicy : MemberFrontsidePolicy
    {
        protected AssociationEndFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        public IAssociationEnd AssociationEnd
        {
            get { return (IAssociationEnd)Feature; }
        }

        /// <summary>
        /// The policy of the opposite end in the class at the other end, or null when the
        /// association has no opposite end.
        /// </summary>
        protected MemberFrontsidePolicy GetOppositePolicy(Locator target)
        {
            IAssociationEnd opposite = AssociationEnd.OppositeEnd;
            if (opposite == null)
                return null;
            IClass targetClass = GetCache().GetUmlClass(target);
            return FrontsidePolicy.GetClassPolicy(targetClass).GetMemberPolicy(opposite.IndexInAllStructuralFeatures);
        }

        /// <summary>
        /// The locator of an object handed in by the code: a model object, an IObject or a
        /// locator. Null stays null; an object of another EcoSpace, a deleted object or an object
        /// of a class that does not fit the end is refused.
        /// </summary>
        protected Locator ToLocator(Locator owner, object value)
        {
            if (value == null)
                return null;
            Locator result = value as Locator;
            if (result == null)
            {
                IObjectProvider provider = value as IObjectProvider;
                IEcoObject ecoObject = value as IEcoObject;
                IObject obj = value as IObject;
                if (obj == null && provider != null)
                    obj = provider.AsIObject();
                if (obj == null && ecoObject != null)
                    obj = ecoObject.AsIObject();
                if (obj == null)
                    throw new ArgumentException(string.Format("A {0} cannot be put in {1}.{2}", value.GetType().Name, Feature.Owner.Name, Feature.Name));
                if (obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
                    return null;
                result = obj.ObjectInstance as Locator;
                if (result == null)
                    throw new ArgumentException("Object does not belong to an EcoSpace");
            }
            FrontsideUtils.EnsureLocatorsCanBeLinked(owner, result, GetCache());
            IClass targetClass = GetCache().GetUmlClass(result);
            if (!targetClass.ConformsTo(AssociationEnd.Type_))
                throw new ArgumentException(string.Format("{0} is not a {1}, the type of {2}.{3}", targetClass.Name, AssociationEnd.Type_.Name, Feature.Owner.Name, Feature.Name));
            return result;
        }

        /// <summary>
        /// The object the code sees for a locator of the cache: its .NET object, or null.
        /// </summary>
        protected static object ToFrontendObject(Locator locator)
        {
            DefaultFrontsideLocator l = locator as DefaultFrontsideLocator;
            if (l == null)
                return null;
            return l.EnsuredLoopBack;
        }

        #region Links held by link objects
        /// <summary>
        /// Links locator to target through a new object of the association class: its end
        /// pointing at this end's class holds target, its other end holds locator.
        /// </summary>
        protected void CreateLinkObject(Locator locator, Locator target)
        {
            IAssociationEnd endToTarget = AssociationEnd.AssociationClassEndPointingHere;
            IAssociationEnd endToOwner = AssociationEnd.OppositeEnd == null ? null : AssociationEnd.OppositeEnd.AssociationClassEndPointingHere;
            if (endToTarget == null || endToOwner == null)
                throw new InvalidOperationException(string.Format("{0}.{1} has no association class", Feature.Owner.Name, Feature.Name));
            FrontsidePolicy.GetClassPolicy(AssociationEnd.Association.AssociationClass).CreateNewLinkObject(locator, endToOwner, target, endToTarget);
        }

        /// <summary>
        /// Deletes the link objects that link locator to target.
        /// </summary>
        protected void DeleteLinkObjects(Locator locator, Locator target)
        {
            IAssociationEnd toLinkObjects = AssociationEnd.AssociationClassEndPointingAway;
            IAssociationEnd endToTarget = AssociationEnd.AssociationClassEndPointingHere;
            if (toLinkObjects == null || endToTarget == null)
                throw new InvalidOperationException(string.Format("{0}.{1} has no association class", Feature.Owner.Name, Feature.Name));
            ICache cache = GetCache();
            System.Collections.Generic.List<Locator> linkObjects = new System.Collections.Generic.List<Locator>();
            object value = cache.GetCurrentValue(locator, toLinkObjects);
            System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
            if (list != null)
            {
                foreach (Locator l in list)
                    linkObjects.Add(l);
            }
            else if (value != null)
                linkObjects.Add((Locator)value);
            foreach (Locator linkObject in linkObjects)
            {
                if (object.ReferenceEquals(cache.GetCurrentValue(linkObject, endToTarget), target))
                    ((DefaultFrontsideLocator)linkObject).Delete();
            }
        }
        #endregion
    }
}
