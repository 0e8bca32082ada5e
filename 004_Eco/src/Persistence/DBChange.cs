/*
 * Records one object's pending persistence change: the kind of change and, for member-level
 * changes, the ids of the members that changed. Kind moves forward through the methods:
 * MemberChanged promotes None or EmbeddedMembersChanged to MembersChanged, ObjectCreated and
 * ObjectDeleted overwrite the kind, and deletion also drops the member list. A member id of -1
 * marks embedded members as changed inside a member list. Kind, MemberIds and ObjectId are the
 * data-contract members.
 */
using System;
using System.Collections.Generic;

using Eco.DataRepresentation;

namespace Eco.Persistence
{
	[Serializable]
	[System.Runtime.Serialization.DataContract]
	public sealed class DBChange
	{
		public enum ChangeKind { None, EmbeddedMembersChanged, MembersChanged, ObjectCreated, ObjectDeleted };

		public DBChange(ObjectId objectId)
		{
			m_ObjectId = objectId;
		}

		/// <summary>
		/// This object has embedded members that was changed (would require dumping the list).
		/// Setting it to true suppresses all member specific change recording.
		/// Setting it to false does nothing...
		/// </summary>
		public bool EmbeddedMembersChanged
		{
			// True for the EmbeddedMembersChanged kind, or when a MembersChanged or ObjectCreated
			// list contains -1. For example, MembersChanged with ids {3, -1} reports true, while
			// {3} reports false.
			get { return this.m_Kind == ChangeKind.EmbeddedMembersChanged || ((this.m_Kind == ChangeKind.MembersChanged || this.m_Kind == ChangeKind.ObjectCreated) && this.m_MemberIds != null && Array.IndexOf(this.m_MemberIds, -1, this.m_MemberIds.GetLowerBound(0), this.m_MemberIds.Length) != -1); }
			set
			{
				// The assigned value is not read; the result depends only on the current kind.
				// ObjectDeleted and EmbeddedMembersChanged are left unchanged.
				if (this.m_Kind == ChangeKind.None)
					this.m_Kind = ChangeKind.EmbeddedMembersChanged;
				else if (this.m_Kind == ChangeKind.MembersChanged || this.m_Kind == ChangeKind.ObjectCreated)
					MemberChanged(-1);
			}
		}

		public void MemberChanged(int memberId)
		{
			if (this.m_Kind == ChangeKind.None)
			{
				m_Kind = ChangeKind.MembersChanged;
				this.m_MemberIds = new int[0];
			}
			else if (this.m_Kind == ChangeKind.EmbeddedMembersChanged)
			{
				// Keeps the earlier embedded-members change as a -1 entry, so the
				// EmbeddedMembersChanged getter still reports true after the kind turns into
				// MembersChanged.
				this.m_MemberIds = new int[1];
				this.m_MemberIds[0] = -1;
				m_Kind = ChangeKind.MembersChanged;
			}

			// A deleted object records no member changes.
			if (this.m_Kind == ChangeKind.ObjectDeleted)
				return;

			// ObjectCreated does not allocate a list, so a created object can arrive here with
			// null ids.
			if (this.m_MemberIds == null)
				this.m_MemberIds = new int[0];	// Don't want to return null ever!!!

			// Ids are kept unique, and the array grows by one copy each time. Adding 5 to {2}
			// gives {2, 5}; adding 2 again leaves it unchanged.
			if (Array.IndexOf(this.m_MemberIds, memberId, this.m_MemberIds.GetLowerBound(0), this.m_MemberIds.Length) == -1)
			{
				int[] old = this.m_MemberIds;
				this.m_MemberIds = new int[old.Length + 1];
				old.CopyTo(this.m_MemberIds, 0);
				this.m_MemberIds[this.m_MemberIds.Length - 1] = memberId;
			}
		}

		public void ObjectDeleted()
		{
			// Deletion overrides any earlier kind, and the member ids are discarded.
			this.m_Kind = ChangeKind.ObjectDeleted;
			this.m_MemberIds = null;
		}

		public void ObjectCreated()
		{
			// Any member ids already recorded are kept.
			this.m_Kind = ChangeKind.ObjectCreated;
		}

		[System.Runtime.Serialization.DataMember]
		public ChangeKind Kind
		{
			get { return this.m_Kind; }
			set { this.m_Kind = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public int[] MemberIds
		{
			get { return this.m_MemberIds; }
			set { this.m_MemberIds = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public ObjectId ObjectId
		{
			get { return this.m_ObjectId; }
			set { this.m_ObjectId = value; }
		}

		ObjectId m_ObjectId;
		int[] m_MemberIds;
		ChangeKind m_Kind = ChangeKind.None;
	}
}
