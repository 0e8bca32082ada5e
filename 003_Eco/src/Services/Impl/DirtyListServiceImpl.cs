using System;
using System.Collections.Generic;

using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The objects whose changes are not yet saved, read from the cache each time they are asked
	/// for: the new, the modified and the deleted ones, in the order the cache holds them.
	/// </summary>
	public class DirtyListServiceImpl : EcoSpacePart, IDirtyListService
	{
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private ICache m_Cache;
		private IVariableFactoryService m_VariableFactoryService;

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

		public IVariableFactoryService VariableFactoryService
		{
			get { return m_VariableFactoryService; }
			set { m_VariableFactoryService = value; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
			EnsurePropertySet(Cache, "Cache");
			EnsurePropertySet(VariableFactoryService, "VariableFactoryService");
		}

		/// <summary>
		/// A new list each time; deleted objects stay in it, since their deletion is a change to
		/// save too.
		/// </summary>
		public IObjectList AllDirtyObjects()
		{
			EnsureActive();
			List<Locator> dirty = new List<Locator>();
			foreach (Locator locator in Cache.GetAllLocators())
			{
				if (Cache.IsDirty(locator))
					dirty.Add(locator);
			}
			return ObjectRepresentationProvider.LocatorCollectionToIObjectList(dirty, null);
		}

		public bool HasDirtyObjects()
		{
			EnsureActive();
			foreach (Locator locator in Cache.GetAllLocators())
			{
				if (Cache.IsDirty(locator))
					return true;
			}
			return false;
		}
	}
}
