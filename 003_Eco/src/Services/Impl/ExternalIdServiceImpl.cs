/*
 * Converts an object's class into the class part of an external id, and converts that string back
 * into the class's index. The three classes do this by numeric class id, by class name and by
 * model Id. Each implements the same pair of ExternalIdServiceBase overrides, and each parsing
 * side throws ArgumentException for a string that names no class.
 */
using Eco.UmlRt;
using System;
using System.Collections.Generic;
using Eco.DataRepresentation;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Handles;

using System.Globalization; 
namespace Eco.Services.Impl
{
    public class ExternalIdServiceImpl : ExternalIdServiceBase
    {
        public ExternalIdServiceImpl(IEcoTypeSystem typeSystem) 
            : base(typeSystem) 
        {
        }

        /// <summary>
        /// Formatting with the invariant culture keeps the string the same whatever the current
        /// locale is.
        /// </summary>
        protected override string GetExternalClassId(IObject obj, Locator loc, ObjectId id)
        {
            return id.ClassId.ToString(CultureInfo.InvariantCulture);
        }

        protected override int GetTopSortedIndex(string externalClassId)
        {
            // The value is used directly as the class index. A string that is not a number makes
            // int.Parse throw FormatException before the range check runs. With five classes, "4"
            // passes and "5" is rejected.
            int ix = int.Parse(externalClassId);
            if (ix < 0 || ix >= TypeSystem.AllClasses.Count)
                throw new ArgumentException(HandlesStringRes.sInvalidClassId(externalClassId));
            return ix;
        }
    }

    public class ExternalIdServiceImpl_Name : ExternalIdServiceBase
    {
        public ExternalIdServiceImpl_Name(IEcoTypeSystem typeSystem)
            : base(typeSystem)
        {
        }

        protected override string GetExternalClassId(IObject obj, Locator loc, ObjectId id)
        {
            return obj.UmlClass.Name;
        }

        /// <summary>
        /// Looks up the class by name and returns its InternalIndex.
        /// </summary>
        protected override int GetTopSortedIndex(string externalClassId)
        {
            IClass cls = TypeSystem.AllClasses.GetItemByName(externalClassId);
            if (cls == null)
                throw new ArgumentException(HandlesStringRes.sInvalidClassId(externalClassId));
            return cls.InternalIndex;
        }
    }

    public class ExternalIdServiceImpl_Id : ExternalIdServiceBase
    {
        public ExternalIdServiceImpl_Id(IEcoTypeSystem typeSystem)
            : base(typeSystem)
        {
            InitIdHash();
        }

        /// <summary>
        /// Maps each model Id to a class index. An Id shared by several classes is stored as -1, so
        /// it stays ambiguous however many classes share it.
        /// </summary>
        private Dictionary<string, int> m_ClassIdHash = new Dictionary<string, int>();

        /// <summary>
        /// Classes with a null Id are left out of the map, so their ids never parse.
        /// </summary>
        private void InitIdHash()
        {
            foreach (IClass cls in TypeSystem.AllClasses)
            {
                if (cls.Id != null)
                {
                    if (m_ClassIdHash.ContainsKey(cls.Id))
                        m_ClassIdHash[cls.Id] = -1;
                    else
                        m_ClassIdHash[cls.Id] = cls.InternalIndex;
                }
            }
        }

        protected override string GetExternalClassId(IObject obj, Locator loc, ObjectId id)
        {
            // Only a class with a non-empty model Id can produce an external id; any other class
            // throws InvalidOperationException.
            if (string.IsNullOrEmpty(obj.UmlClass.Id))
                throw new InvalidOperationException(HandlesStringRes.sClassHasNoModelId(obj.UmlClass.Name));
            return obj.UmlClass.Id;
        }

        protected override int GetTopSortedIndex(string externalClassId)
        {
            // Unknown ids are rejected. An id shared by two classes is present with the value -1
            // and is rejected as well.
            if (!m_ClassIdHash.ContainsKey(externalClassId) || m_ClassIdHash[externalClassId] < 0)
                throw new ArgumentException(HandlesStringRes.sInvalidClassId(externalClassId));
            return m_ClassIdHash[externalClassId];
        }
    }
}
