using System;
using System.Collections.Generic;

using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Services.Impl
{
	/// <summary>
	/// The changes recorded in one undo or redo block, in the order they were first made; for each
	/// member of each object only the value before its first change is kept.
	/// </summary>
	internal sealed class UndoBlock : IUndoBlock
	{
		private readonly UndoImpl m_Owner;
		private readonly string m_Name;
		private readonly List<UndoEntry> m_Entries = new List<UndoEntry>();
		private readonly Publisher m_Publisher = new Publisher();

		public UndoBlock(UndoImpl owner, string name)
		{
			m_Owner = owner;
			m_Name = name;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public bool ContainsChanges
		{
			get { return m_Entries.Count > 0; }
		}

		internal List<UndoEntry> Entries
		{
			get { return m_Entries; }
		}

		/// <summary>
		/// Records entry unless the block already holds the slot, whose older value is kept.
		/// </summary>
		internal void Record(UndoEntry entry)
		{
			if (Holds(entry))
				return;
			m_Entries.Add(entry);
			Changed();
		}

		internal bool Holds(UndoEntry entry)
		{
			foreach (UndoEntry e in m_Entries)
			{
				if (e.SameSlot(entry))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when the two blocks record a member, or the existence, of the same object.
		/// </summary>
		internal bool Overlaps(UndoBlock other)
		{
			foreach (UndoEntry e in other.m_Entries)
			{
				if (Holds(e))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Drops what the block recorded of the object.
		/// </summary>
		internal void Forget(Locator locator)
		{
			if (m_Entries.RemoveAll(e => e.Locator == locator) > 0)
				Changed();
		}

		internal bool Mentions(ICollection<Locator> locators)
		{
			foreach (UndoEntry e in m_Entries)
			{
				if (locators.Contains(e.Locator))
					return true;
			}
			return false;
		}

		internal void Changed()
		{
			m_Publisher.Send(this, EventArgs.Empty);
		}

		public IObjectList GetChangedObjects()
		{
			List<Locator> locators = new List<Locator>();
			foreach (UndoEntry e in m_Entries)
			{
				if (!locators.Contains(e.Locator))
					locators.Add(e.Locator);
			}
			return m_Owner.ObjectRepresentationProvider.LocatorCollectionToIObjectList(locators, null);
		}

		public void Subscribe(ISubscriber subscriber)
		{
			m_Publisher.AddSubscription(subscriber);
		}
	}
}
