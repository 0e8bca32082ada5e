/*
 * Forms one link in a chain of caches. It is an EcoSpacePart that implements ICache by passing
 * every method call, property read and event subscription unchanged to the ICache held in
 * NextCache. A subclass overrides the virtual members it wants to intercept and calls base to
 * continue down the chain; any member it does not override simply passes through. No member checks
 * NextCache for null, so the next link must be assigned before the part is used.
 */
using System;
using System.Collections.Generic;

using Eco.DataRepresentation;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.ObjectImplementation;
using Eco.Framework;

namespace Eco.Cache
{
	public class ChainedCacheBase : EcoSpacePart, ICache
	{
		/// <summary>
		/// The only state of this link; all behaviour comes from the cache it points to.
		/// </summary>
		private ICache m_nextCache;

		public ICache NextCache
		{
			get
			{
				return m_nextCache;
			}
			// Assign the next cache before any event handler is added. The event accessors forward
			// to whatever cache is set at the moment of each add or remove. A handler added before
			// a reassignment would therefore later be removed from the new cache, not the one
			// holding it.
			set
			{
				m_nextCache = value;
			}
		}

		/// <summary>
		/// Activation passes NextCache and its property name to EnsurePropertySet. This runs before
		/// the part is used, because every member dereferences m_nextCache directly.
		/// </summary>
		protected override void DoActivate()
		{
			EnsurePropertySet(NextCache, "NextCache");
		}


		#region ICache Members

		/// <summary>
		/// Reports the state of the next link, so the whole chain is as active as the cache it ends
		/// in.
		/// </summary>
		public virtual bool IsActive
		{
			get
			{
				return m_nextCache.IsActive;
			}
		}

		public virtual void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
		{
			m_nextCache.SetCurrentValue(locator, structuralFeature, value);
		}

		public virtual Locator[] GetAllLocators()
		{
			return m_nextCache.GetAllLocators();
		}

		public virtual void ApplyTranslationList(IdTranslationList idTranslationList)
		{
			m_nextCache.ApplyTranslationList(idTranslationList);
		}

		/// <summary>
		/// Not virtual, unlike its neighbours, so a subclass cannot intercept it through an
		/// override; it always forwards.
		/// </summary>
		public void SetObjectId(Locator locator, ObjectId newId)
		{
			m_nextCache.SetObjectId(locator, newId);
		}

		#endregion
		#region ICacheNotifications Members

		/// <summary>
		/// The handler itself is stored by the next cache, not by this link. A subclass that
		/// overrides an event must override both add and remove so they reach the same cache.
		/// </summary>
		public virtual event ValueChangedDelegate ValueChanged
		{
			add
			{
				m_nextCache.ValueChanged += value;
			}
			remove
			{
				m_nextCache.ValueChanged -= value;
			}
		}

		public virtual event LocatorEventHandler LocatorAdded
		{
			add
			{
				m_nextCache.LocatorAdded += value;
			}
			remove
			{
				m_nextCache.LocatorAdded -= value;
			}
		}

		public virtual event LocatorEventHandler DirtyChanged
		{
			add
			{
				m_nextCache.DirtyChanged += value;
			}
			remove
			{
				m_nextCache.DirtyChanged -= value;
			}
		}

		public virtual event LocatorEventHandler ExistenceChanged
		{
			add
			{
				m_nextCache.ExistenceChanged += value;
			}
			remove
			{
				m_nextCache.ExistenceChanged -= value;
			}
		}

		/// <summary>
		/// Handlers attach further down the chain, so this link never sees the event raised unless
		/// a subclass overrides the accessors.
		/// </summary>
		public virtual event CanReleaseDelegate CanRelease
		{
			add
			{
				m_nextCache.CanRelease += value;
			}
			remove
			{
				m_nextCache.CanRelease -= value;
			}
		}

		public virtual event ExtentChangedEventHandler ExtentInvalidated
		{
			add
			{
				m_nextCache.ExtentInvalidated += value;
			}
			remove
			{
				m_nextCache.ExtentInvalidated -= value;
			}
		}

		#endregion

		#region ICache Members

		/// <summary>
		/// Both lookups forward unchanged. The difference between the ensured and the plain lookup
		/// is decided by the cache at the end of the chain.
		/// </summary>
		public virtual Locator GetEnsuredLocatorById(ObjectId objectId)
		{
			return m_nextCache.GetEnsuredLocatorById(objectId);
		}

		public virtual Locator GetLocatorById(ObjectId objectId)
		{
			return m_nextCache.GetLocatorById(objectId);
		}

		public virtual ObjectId GetIdByLocator(Locator locator)
		{
			return m_nextCache.GetIdByLocator(locator);
		}

		/// <summary>
		/// Two overloads forward separately. A subclass intercepting object creation must override
		/// both, or calls with a loopback bypass it.
		/// </summary>
		public virtual Locator CreateNewObject(IClass class_)
		{
			return m_nextCache.CreateNewObject(class_);
		}

		public virtual Locator CreateNewObject(IClass class_, ILoopBack loopback)
		{
			return m_nextCache.CreateNewObject(class_, loopback);
		}

		public virtual void DestroyObject(Locator locator)
		{
			m_nextCache.DestroyObject(locator);
		}

		public virtual IClass GetUmlClass(Locator locator)
		{
			return m_nextCache.GetUmlClass(locator);
		}

		public virtual void SetExistenceState(Locator locator, ExistenceState value)
		{
			m_nextCache.SetExistenceState(locator, value);
		}

		public virtual ExistenceState GetExistenceState(Locator locator)
		{
			return m_nextCache.GetExistenceState(locator);
		}

		public virtual void SetPersistenceState(Locator locator, PersistenceState value)
		{
			m_nextCache.SetPersistenceState(locator, value);
		}

		public virtual PersistenceState GetPersistenceState(Locator locator)
		{
			return m_nextCache.GetPersistenceState(locator);
		}

		public virtual bool IsPersistent(Locator locator)
		{
			return m_nextCache.IsPersistent(locator);
		}

		public virtual bool IsDirty(Locator locator)
		{
			return m_nextCache.IsDirty(locator);
		}

		public virtual bool IsDefaultFetched(Locator locator)
		{
			return m_nextCache.IsDefaultFetched(locator);
		}

		public virtual bool Contains(Locator locator)
		{
			return m_nextCache.Contains(locator);
		}

		public virtual int GetTimestamp(Locator locator)
		{
			return m_nextCache.GetTimestamp(locator);
		}

		public virtual void SetTimestamp(Locator locator, int value)
		{
			m_nextCache.SetTimestamp(locator, value);
		}

		/// <summary>
		/// Order numbers pass through untouched, like values; this link keeps no per-member state
		/// of its own.
		/// </summary>
		public virtual void SetCurrentOrderNo(Locator locator, IStructuralFeature structuralFeature, int orderNo)
		{
			m_nextCache.SetCurrentOrderNo(locator, structuralFeature, orderNo);
		}

		public virtual void SetCurrentAndFetchedOrderNo(Locator locator, IStructuralFeature structuralFeature, int orderNo)
		{
			m_nextCache.SetCurrentAndFetchedOrderNo(locator, structuralFeature, orderNo);
		}

		public virtual int GetCurrentOrderNo(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetCurrentOrderNo(locator, structuralFeature);
		}

		public virtual PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetMemberPersistenceState(locator, structuralFeature);
		}

		public virtual void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState value)
		{
			m_nextCache.SetMemberPersistenceState(locator, structuralFeature, value);
		}

		/// <summary>
		/// Current and fetched values are separate reads on the next cache. A subclass overriding
		/// one should decide whether the other needs the same treatment.
		/// </summary>
		public virtual object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetCurrentValue(locator, structuralFeature);
		}

		public virtual object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetFetchedValue(locator, structuralFeature);
		}

		public virtual bool GetMemberHasFetchedValue(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetMemberHasFetchedValue(locator, structuralFeature);
		}

		public virtual int GetFetchedOrderNo(Locator locator, IStructuralFeature structuralFeature)
		{
			return m_nextCache.GetFetchedOrderNo(locator, structuralFeature);
		}

		public virtual void SetFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value)
		{
			m_nextCache.SetFetchedValue(locator, structuralFeature, value);
		}

		public virtual void SetCurrentAndFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value)
		{
			m_nextCache.SetCurrentAndFetchedValue(locator, structuralFeature, value);
		}

		/// <summary>
		/// The extent calls take an IClass, not a locator, and forward without change.
		/// </summary>
		public virtual bool GetExtentIsCurrent(IClass c)
		{
			return m_nextCache.GetExtentIsCurrent(c);
		}

		public virtual void InvalidateExtent(IClass c)
		{
			m_nextCache.InvalidateExtent(c);
		}

		public virtual void SetExtentCurrent(IClass c)
		{
			m_nextCache.SetExtentCurrent(c);
		}

		/// <summary>
		/// Returns the next cache's collection itself, so changes made through it act on that
		/// cache. It is not virtual.
		/// </summary>
		public ICollection<Locator> DeleteStack
		{
			get { return m_nextCache.DeleteStack; }
		}
		#endregion
	}
}
