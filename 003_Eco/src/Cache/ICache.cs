using System;
using System.Collections.Generic;

using Eco.DataRepresentation;
using Eco.ObjectImplementation;
using Eco.UmlRt;

namespace Eco.Cache
{
	/// <summary>
	/// The object cache: each object is a Locator with a current value, and for persistent members
	/// a fetched value, for each of its structural features. The cache keeps the two ends of every
	/// link in step: setting a single-valued end also updates the end opposite it, so a
	/// multi-valued end is changed only through the single ends that point at its owner.
	/// </summary>
	public interface ICache
	{
		bool IsActive { get; }

		#region Values

		object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature);

		/// <summary>
		/// Setting a multi-valued association end throws; change the opposite single ends instead.
		/// </summary>
		void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value);

		/// <summary>
		/// The value last read from or written to the store; the current value when the member has
		/// not changed since.
		/// </summary>
		object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature);

		void SetFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value);

		void SetCurrentAndFetchedValue(Locator locator, IStructuralFeature structuralFeature, object value);

		bool GetMemberHasFetchedValue(Locator locator, IStructuralFeature structuralFeature);

		/// <summary>
		/// The position of the object in the ordered multi-end opposite a single end.
		/// </summary>
		int GetCurrentOrderNo(Locator locator, IStructuralFeature structuralFeature);

		void SetCurrentOrderNo(Locator locator, IStructuralFeature structuralFeature, int orderNo);

		void SetCurrentAndFetchedOrderNo(Locator locator, IStructuralFeature structuralFeature, int orderNo);

		int GetFetchedOrderNo(Locator locator, IStructuralFeature structuralFeature);

		PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature);

		void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState value);

		#endregion

		#region Objects

		Locator[] GetAllLocators();

		/// <summary>
		/// Null when no object with the id is cached.
		/// </summary>
		Locator GetLocatorById(ObjectId objectId);

		/// <summary>
		/// Creates an unloaded locator for an id not yet cached.
		/// </summary>
		Locator GetEnsuredLocatorById(ObjectId objectId);

		ObjectId GetIdByLocator(Locator locator);

		void SetObjectId(Locator locator, ObjectId newId);

		void ApplyTranslationList(IdTranslationList idTranslationList);

		Locator CreateNewObject(IClass class_);

		Locator CreateNewObject(IClass class_, ILoopBack loopback);

		void DestroyObject(Locator locator);

		bool Contains(Locator locator);

		IClass GetUmlClass(Locator locator);

		ExistenceState GetExistenceState(Locator locator);

		void SetExistenceState(Locator locator, ExistenceState value);

		PersistenceState GetPersistenceState(Locator locator);

		void SetPersistenceState(Locator locator, PersistenceState value);

		bool IsPersistent(Locator locator);

		bool IsDirty(Locator locator);

		bool IsDefaultFetched(Locator locator);

		int GetTimestamp(Locator locator);

		void SetTimestamp(Locator locator, int value);

		/// <summary>
		/// Objects deleted in this session, kept until the deletion is saved.
		/// </summary>
		ICollection<Locator> DeleteStack { get; }

		#endregion

		#region Extents

		bool GetExtentIsCurrent(IClass c);

		void InvalidateExtent(IClass c);

		void SetExtentCurrent(IClass c);

		#endregion

		#region Notifications

		event ValueChangedDelegate ValueChanged;

		event LocatorEventHandler LocatorAdded;

		event LocatorEventHandler DirtyChanged;

		event LocatorEventHandler ExistenceChanged;

		event CanReleaseDelegate CanRelease;

		event ExtentChangedEventHandler ExtentInvalidated;

		#endregion
	}
}
