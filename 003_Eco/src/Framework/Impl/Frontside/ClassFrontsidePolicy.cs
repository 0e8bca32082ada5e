/*
 * Per-class frontside policy: for one UML class it finds and caches the constructors and the
 * PreDelete method of the class's .NET type, creates the member policy for each structural feature
 * on demand, and creates objects. When the class has no .NET type (ObjectType null), objects exist
 * only in the cache: new objects are cache locators, and existing contents are wrapped in a
 * DefaultLoopback. Otherwise construction goes through the owning DefaultFrontsidePolicy with the
 * cached constructor. The member-policy array is sized from AllStructuralFeatures, so both feature
 * indexes and loopback indexes resolve through GetMemberPolicy.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.ObjectImplementation;

namespace Eco.Framework.Impl.Frontside
{
    public class ClassFrontsidePolicy
    {
        #region InitialCreator Structure -------------------------------------------------------------
        private DefaultFrontsidePolicy m_Owner;
        public DefaultFrontsidePolicy Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        private IClass m_UmlClass;
        public IClass UmlClass
        {
            get { return m_UmlClass; }
            private set { m_UmlClass = value; }
        }
        /// <summary>
        /// One slot for each entry of UmlClass.AllStructuralFeatures, indexed the same way; a slot
        /// stays null until GetMemberPolicy fills it.
        /// </summary>
        private MemberFrontsidePolicy[] m_Members;
        #endregion
        private readonly ConstructorInfo m_FrontEndObjectConstructorInfo = null;
        /// <summary>
        /// Constructor signatures looked up by reflection: (IContent) to recreate an existing
        /// object and (IEcoServiceProvider) to create a new one. The static constructor sets them,
        /// and it runs before any instance constructor uses them.
        /// </summary>
        private static Type[] FrontEndObjectConstructorParms;
        private ConstructorInfo m_NewObjectConstructorInfo = null;
        private static Type[] NewObjectConstructorParms;
        /// <summary>
        /// Lets GetPreDeleteMethod remember a lookup that found nothing, because a null
        /// m_PreDeleteMethod alone cannot tell "not searched" from "not found".
        /// </summary>
        private bool m_PreDeleteIntitialized = false;
        private MethodInfo m_PreDeleteMethod = null;

        #region InitialCreator Privates --------------------------------------------------------------
        public ClassFrontsidePolicy(IClass umlClass, DefaultFrontsidePolicy owner)
        {
            Owner = owner;
            UmlClass = umlClass;
            if (umlClass.ObjectType != null)
            {
                // Constructors of any visibility are accepted. If the type lacks the signature,
                // the field stays null and the error is raised only when an object is created.
                m_FrontEndObjectConstructorInfo = umlClass.ObjectType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, FrontEndObjectConstructorParms, null);
                m_NewObjectConstructorInfo = umlClass.ObjectType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, NewObjectConstructorParms, null);
            }
            m_Members = new MemberFrontsidePolicy[UmlClass.AllStructuralFeatures.Count];
        }
        /// <summary>
        /// Chooses the policy class from the feature kind. Attributes split on derived or not.
        /// Association ends split on derived, then on inner or object end kind, then on the upper
        /// multiplicities of this end and the opposite end, and on whether an association class
        /// points here.
        /// </summary>
        private MemberFrontsidePolicy CreateMemberPolicy(IStructuralFeature feature)
        {
            if (feature.FeatureType == FeatureType.Attribute)
            {
                if (feature.IsDerived)
                    return new DerivedAttributeFrontsidePolicy((IAttribute)feature, this);
                else
                    return new AttributeFrontsidePolicy((IAttribute)feature, this);
            }
            else if (feature.FeatureType == FeatureType.AssociationEnd)
            {
                IAssociationEnd thisEnd = (IAssociationEnd)feature;
                // toMulti looks at this end's upper bound and fromMulti at the opposite end's; a
                // missing opposite end counts as single.
                bool toMulti = (thisEnd.Multiplicity.Upper > 1);
                bool fromMulti = (thisEnd.OppositeEnd != null) && (thisEnd.OppositeEnd.Multiplicity.Upper > 1);
                // indirect means the link runs through an association class object.
                bool indirect = (thisEnd.AssociationClassEndPointingHere != null);

                if (feature.IsDerived)
                {
                    if (toMulti)
                        return new DerivedMultilinkFrontsidePolicy(thisEnd, this);
                    else
                        return new DerivedSingleLinkFrontsidePolicy(thisEnd, this);
                }
                else if (thisEnd.AssociationEndKind == AssociationEndKind.Inner)
                {
                    if (toMulti)
                        return new ToInnerMultiFrontsidePolicy(thisEnd, this);
                    else
                        return new ToInnerSingleFrontsidePolicy(thisEnd, this);
                }
                else if (thisEnd.AssociationEndKind == AssociationEndKind.Object)
                {
                    return new InnerLinkFrontsidePolicy(thisEnd, this);
                }
                else if (toMulti)
                {
                    if (fromMulti)
                        return new MultiMultiFrontsidePolicy(thisEnd, this);
                    else if (indirect)
                        return new IndirectMultiSingleFrontsidePolicy(thisEnd, this);
                    else
                        return new DirectMultiFrontsidePolicy(thisEnd, this);
                }
                else
                {
                    // Example: a plain end with upper bound 1, an opposite upper bound of 5 and no
                    // association class gives toMulti false, indirect false and fromMulti true, so
                    // the result is DirectSingleMultiFrontsidePolicy.
                    if (indirect)
                        return new IndirectSingleFrontsidePolicy(thisEnd, this);
                    else if (fromMulti)
                        return new DirectSingleMultiFrontsidePolicy(thisEnd, this);
                    else if (thisEnd.IsStoredInObject)
                        return new DirectSingleSingleEmbeddedFrontsidePolicy(thisEnd, this);
                    else
                        return new DirectSingleSingleNonembeddedFrontsidePolicy(thisEnd, this);
                }
            }
            else
                throw new Exception("Internal error"); // this should never happen
        }
        #endregion InitialCreator Privates ----------------------------------------------------
        #region ObjectRepresentationHandling --------------------------------------------
        /// <summary>
        /// Returns the outward object for existing cache contents: a DefaultLoopback when there is
        /// no .NET class, otherwise an instance built through the (IContent) constructor.
        /// </summary>
        public object CreateFrontendObject(IContent contents)
        {
            if (UmlClass.ObjectType == null)
                return new DefaultLoopback(contents);
            else
            {
                if (m_FrontEndObjectConstructorInfo == null)
                    throw new InvalidOperationException("No suitable constructor found");
                return Owner.DoRecreateFrontEndObject(UmlClass, m_FrontEndObjectConstructorInfo, contents);
            }
        }
        /// <summary>
        /// Creates an association class object and links its two ends to locator1 and locator2;
        /// both ends must belong to the same association class.
        /// </summary>
        public Locator CreateNewLinkObject(Locator locator1, IAssociationEnd end1, Locator locator2, IAssociationEnd end2)
        {
            Debug.Assert(end1.Owner == end2.Owner);

            IObjectInstance newObj = CreateNewObject();

            Locator result = Owner.ObjectRepresentationProvider.LocatorForIObject(newObj);

            ICache cache = GetCache();
            // Event delivery is delayed while both ends are written and EndModify runs for each,
            // so subscribers only see the link object with both ends set. The finally block
            // resumes events even if a step throws.
            Publisher.StartDelayingEvents();
            try
            {
                cache.SetCurrentValue(result, end1, locator1);
                cache.SetCurrentValue(result, end2, locator2);
                GetMemberPolicy(end1.IndexInAllStructuralFeatures).EndModify(result);
                GetMemberPolicy(end2.IndexInAllStructuralFeatures).EndModify(result);
            }
            finally
            {
                Publisher.StopDelayingEvents();
            }
            return result;
        }
        #endregion ObjectRepresentationHandling ------------------------------------------------------ 
        public ICache GetCache()
        {
            return Owner.Cache;
        }
        #region Policy
        /// <summary>
        /// Creates the policy for a feature on first request and keeps it in m_Members, so later
        /// calls with the same index return the same instance.
        /// </summary>
        public MemberFrontsidePolicy GetMemberPolicy(int memberIndex)
        {
            MemberFrontsidePolicy mfp = m_Members[memberIndex];
            if (mfp == null)
            {
                mfp = CreateMemberPolicy(UmlClass.AllStructuralFeatures[memberIndex]);
                m_Members[memberIndex] = mfp;
            }
            return mfp;
        }
        #endregion Policy
        #region Misc ------------------------------------------------------------   
        public MemberFrontsidePolicy GetMemberPolicyByLoopbackIndex(int loopbackIndex)
        {
            // The loopback index is first mapped to its index in AllStructuralFeatures.
            return GetMemberPolicy(UmlClass.GetStructuralFeatureIndexByLoopbackIndex(loopbackIndex));
        }
        #endregion
        #region HandlePreDelete ---------------------------------------------------------
        public MethodInfo GetPreDeleteMethod()
        {
            // The search runs once, and its result is cached even when it is null.
            if (!m_PreDeleteIntitialized)
            {
                if (UmlClass.ObjectType != null)
                {
                    // A parameterless PreDelete is preferred. Only if none exists is a PreDelete
                    // taking a bool by reference (ref or out) looked up.
                    m_PreDeleteMethod = EcoSupport.GetMethod(UmlClass.ObjectType, "PreDelete", System.Type.EmptyTypes);
                    if (m_PreDeleteMethod == null)
                        m_PreDeleteMethod = EcoSupport.GetMethod(UmlClass.ObjectType, "PreDelete", new Type[] { typeof(bool).MakeByRefType() });
                }
                m_PreDeleteIntitialized = true;
            }
            return m_PreDeleteMethod;
        }
        #endregion HandlePreDelete ------------------------------------------------------
        #region CreateNewObject----------------------------------------------------------
        public IObjectInstance CreateNewObject()
        {
            // Without a .NET class, the cache locator itself serves as the object instance.
            if (UmlClass.ObjectType == null)
            {
                ICache cache = GetCache();
                Locator result = cache.CreateNewObject(UmlClass);
                cache.SetExistenceState(result, ExistenceState.New);
                // Existence is always New; persistence is New for persistent classes and None for
                // transient ones.
                if (UmlClass.Persistent)
                    cache.SetPersistenceState(result, PersistenceState.New);
                else
                    cache.SetPersistenceState(result, PersistenceState.None);
                ((IContent)result).LoopbackValid();
                return (IObjectInstance)result;
            }
            else
            {
                if (m_NewObjectConstructorInfo == null)
                    throw new InvalidOperationException("No suitable constructor found");
                // With a .NET class, the (IEcoServiceProvider) constructor runs through the owner,
                // and the IObject view of the new object is returned.
                ILoopBack loopback = (ILoopBack)Owner.DoCreateFrontEndObject(UmlClass, m_NewObjectConstructorInfo, Owner.ServiceProvider);
                return ((IEcoObject)loopback).AsIObject();
            }
        }
        static ClassFrontsidePolicy()
        {
            ClassFrontsidePolicy.FrontEndObjectConstructorParms = new Type[1] { typeof(IContent) };
            NewObjectConstructorParms = new Type[1] { typeof(IEcoServiceProvider) };
        }

        #endregion CreateNewObject -------------------------------------------------------
    }
}
