using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
	/// <summary>
	/// One recorded change: the value a member of an object had, or, when Feature is null, the
	/// existence state the object had, before the change.
	/// </summary>
	internal sealed class UndoEntry
	{
		private readonly Locator m_Locator;
		private readonly IStructuralFeature m_Feature;
		private readonly object m_Value;
		private readonly ExistenceState m_ExistenceState;

		/// <summary>
		/// The value of a member.
		/// </summary>
		public UndoEntry(Locator locator, IStructuralFeature feature, object value)
		{
			m_Locator = locator;
			m_Feature = feature;
			m_Value = value;
		}

		/// <summary>
		/// The existence state of an object.
		/// </summary>
		public UndoEntry(Locator locator, ExistenceState existenceState)
		{
			m_Locator = locator;
			m_ExistenceState = existenceState;
		}

		public Locator Locator
		{
			get { return m_Locator; }
		}

		/// <summary>
		/// The member, or null for an entry of the object's existence.
		/// </summary>
		public IStructuralFeature Feature
		{
			get { return m_Feature; }
		}

		public bool IsExistence
		{
			get { return m_Feature == null; }
		}

		public object Value
		{
			get { return m_Value; }
		}

		public ExistenceState ExistenceState
		{
			get { return m_ExistenceState; }
		}

		/// <summary>
		/// True when both entries record the same member, or the existence, of the same object.
		/// </summary>
		public bool SameSlot(UndoEntry other)
		{
			return m_Locator == other.m_Locator && m_Feature == other.m_Feature;
		}

		/// <summary>
		/// The entry of the same slot holding what the cache holds now.
		/// </summary>
		public UndoEntry Current(ICache cache)
		{
			if (IsExistence)
				return new UndoEntry(m_Locator, cache.GetExistenceState(m_Locator));
			return new UndoEntry(m_Locator, m_Feature, cache.GetCurrentValue(m_Locator, m_Feature));
		}

		/// <summary>
		/// Puts the recorded value or existence state back into the cache.
		/// </summary>
		public void Apply(ICache cache)
		{
			if (IsExistence)
				cache.SetExistenceState(m_Locator, m_ExistenceState);
			else
				cache.SetCurrentValue(m_Locator, m_Feature, m_Value);
		}
	}
}
