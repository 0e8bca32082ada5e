using Eco.Cache;
using Eco.ObjectImplementation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The cache layer that the frontside writes through: it tells its UndoImpl what each member
	/// and each object's existence was before a change, then passes the change on to the next
	/// cache.
	/// </summary>
	internal sealed class UndoableCache : ChainedCacheBase
	{
		private readonly UndoImpl m_Owner;

		public UndoableCache(UndoImpl owner)
		{
			m_Owner = owner;
		}

		public override void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
		{
			m_Owner.RecordMember(locator, structuralFeature);
			base.SetCurrentValue(locator, structuralFeature, value);
		}

		public override Locator CreateNewObject(IClass class_)
		{
			Locator locator = base.CreateNewObject(class_);
			m_Owner.RecordCreated(locator);
			return locator;
		}

		public override Locator CreateNewObject(IClass class_, ILoopBack loopback)
		{
			Locator locator = base.CreateNewObject(class_, loopback);
			m_Owner.RecordCreated(locator);
			return locator;
		}

		public override void SetExistenceState(Locator locator, ExistenceState value)
		{
			m_Owner.RecordExistence(locator, value);
			base.SetExistenceState(locator, value);
		}

		/// <summary>
		/// A locator that the cache drops can no longer be undone; what the blocks recorded of it
		/// goes with it.
		/// </summary>
		public override void DestroyObject(Locator locator)
		{
			base.DestroyObject(locator);
			if (!NextCache.Contains(locator))
				m_Owner.Forget(locator);
		}
	}
}
