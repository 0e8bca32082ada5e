/*
 * Indexes cache locators by their ObjectId, keeping one locator per id, with the id itself stored
 * on the locator.
 */
namespace Eco.Framework.Impl
{
	using System;
	using System.Collections.Generic;
	using Eco.DataRepresentation;

	public class LocatorDictionary
	{
		private readonly Dictionary<ObjectId, CacheLocator> m_Dictionary=new Dictionary<ObjectId, CacheLocator>();

	
		public LocatorDictionary()
		{}

		/// <summary>
		/// The old key is removed before the locator's id changes; otherwise the entry under the
		/// old id would be left behind. An id that is not storable is accepted only when
		/// AllowInternal is true; otherwise an exception is thrown and nothing changes.
		/// </summary>
		public void UpdateID(CacheLocator Locator, ObjectId NewObjectID, bool AllowInternal)
		{
			if(NewObjectID.IsStorable || AllowInternal)
			{
				m_Dictionary.Remove(Locator.ObjectId);
				Locator.ObjectId=NewObjectID;
				m_Dictionary[NewObjectID]=Locator;
			}
			else
				throw new Exception("Internal error in UpdateId: Tried to update ID to an internal ID");
		}

		public void Remove(CacheLocator Locator)
		{
			m_Dictionary.Remove(Locator.ObjectId);
		}

		/// <summary>
		/// Returns the dictionary's live value collection, so later adds and removes show through
		/// it.
		/// </summary>
		public System.Collections.ICollection GetLocators()
		{
			return m_Dictionary.Values;
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing.
		/// </summary>
		public CacheLocator this[ObjectId objectID]
		{
			get
			{
				CacheLocator result;
				if(!m_Dictionary.TryGetValue(objectID, out result))
					return null;

				return result;
			}
		}

		/// <summary>
		/// True only when the entry under this locator's id is this same locator, so a different
		/// locator registered with that id gives false.
		/// </summary>
		public bool ContainsInstance(CacheLocator Locator)
		{
			CacheLocator locTemp=this[Locator.ObjectId];			
			return locTemp==Locator;
		}

		/// <summary>
		/// Replaces any locator already registered under the same id.
		/// </summary>
		public void Add(CacheLocator Locator)
		{
			m_Dictionary[Locator.ObjectId]=Locator;
		}
	}
}
