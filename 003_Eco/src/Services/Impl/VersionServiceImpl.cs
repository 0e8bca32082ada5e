using System;

using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Tells which version of the stored data an object shows. The objects of the EcoSpace show the
	/// current version; an object read from an earlier version carries that version as the
	/// timestamp of its id.
	/// </summary>
	public class VersionServiceImpl : EcoSpacePart, IVersionService
	{
		/// <summary>
		/// The version number of the current version: the timestamp of an id that carries none.
		/// </summary>
		public const int CurrentVersionNumber = Int32.MaxValue;

		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private ICache m_Cache;
		private IPersistenceHandler m_PersistenceHandler;

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		public IPersistenceHandler PersistenceHandler
		{
			get { return m_PersistenceHandler; }
			set { m_PersistenceHandler = value; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			EnsurePropertySet(Cache, "Cache");
		}

		public int CurrentVersion
		{
			get { return CurrentVersionNumber; }
		}

		/// <summary>
		/// The version of an object is the timestamp of its id; elements that are not objects, and
		/// the null reference, show the current version.
		/// </summary>
		public int ElementVersion(IElement element)
		{
			IObject obj = element as IObject;
			if (obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
				return CurrentVersion;
			Locator loc = ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance);
			return Cache.GetIdByLocator(loc).Timestamp;
		}
	}
}
