using System.Collections.Generic;

using Eco.Cache;
using Eco.Persistence;

namespace Eco.Framework
{
	/// <summary>
	/// Says which parts of an EcoSpacePart are written by Serialize; each part reads the settings
	/// that concern it.
	/// </summary>
	public class EcoSpaceSerializationConfig
	{
		/// <summary>
		/// How much of the cache a persistent EcoSpace writes when no objects are named.
		/// </summary>
		public enum CacheSerializationMode
		{
			/// <summary>
			/// Every object in the cache.
			/// </summary>
			All,
			/// <summary>
			/// No cached content: only what cannot be read back from the storage (the dirty objects).
			/// </summary>
			Nothing
		}

		private ICollection<Locator> m_ObjectsToSerialize;
		private CacheSerializationMode m_CacheMode = CacheSerializationMode.All;
		private OptimisticLockingPrecondition m_OptimisticLockingPrecondition;

		/// <summary>
		/// The objects to write; null for all of them.
		/// </summary>
		public ICollection<Locator> ObjectsToSerialize
		{
			get { return m_ObjectsToSerialize; }
			set { m_ObjectsToSerialize = value; }
		}

		public CacheSerializationMode CacheMode
		{
			get { return m_CacheMode; }
			set { m_CacheMode = value; }
		}

		/// <summary>
		/// The values that the written objects were fetched with, so that a restored space can
		/// still save them under optimistic locking; null without optimistic locking.
		/// </summary>
		public OptimisticLockingPrecondition OptimisticLockingPrecondition
		{
			get { return m_OptimisticLockingPrecondition; }
			set { m_OptimisticLockingPrecondition = value; }
		}
	}
}
