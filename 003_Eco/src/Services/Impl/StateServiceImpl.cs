using System;

using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Reads the state of objects from the cache: an object is dirty while the cache holds
	/// changes of it not yet saved, and new while its id is one the EcoSpace gave it, not one of
	/// the persistent storage.
	/// </summary>
	public class StateServiceImpl : EcoSpacePart, IStateService
	{
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private ICache m_Cache;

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

		protected override void DoActivate()
		{
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			EnsurePropertySet(Cache, "Cache");
		}

		private Locator LocatorOf(IObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			return ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance);
		}

		public bool IsDirty(IObject obj)
		{
			EnsureActive();
			return Cache.IsDirty(LocatorOf(obj));
		}

		public bool IsNew(IObject obj)
		{
			EnsureActive();
			Locator loc = LocatorOf(obj);
			return Cache.GetExistenceState(loc) != ExistenceState.Deleted &&
				!Cache.GetIdByLocator(loc).IsStorable;
		}
	}
}
