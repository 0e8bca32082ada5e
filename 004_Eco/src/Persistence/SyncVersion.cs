using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
	/// <summary>
	/// A point in a storage's change record: a version number within the record named by Guid.
	/// Sync versions are values: two with the same number and guid are equal.
	/// </summary>
	[Serializable, DataContract]
	public sealed class SyncVersion
	{
		/// <summary>
		/// Stands for "no version yet": version 0 of the empty guid.
		/// </summary>
		public static readonly SyncVersion None = new SyncVersion(0, Guid.Empty);

		[DataMember]
		private int m_Version;

		[DataMember]
		private Guid m_Guid;

		public SyncVersion(int version, Guid guid)
		{
			m_Version = version;
			m_Guid = guid;
		}

		public int Version
		{
			get { return m_Version; }
		}

		public Guid Guid
		{
			get { return m_Guid; }
		}

		public override bool Equals(object obj)
		{
			SyncVersion other = obj as SyncVersion;
			return other != null && other.m_Version == m_Version && other.m_Guid == m_Guid;
		}

		public override int GetHashCode()
		{
			return m_Version ^ m_Guid.GetHashCode();
		}

		public static bool operator ==(SyncVersion a, SyncVersion b)
		{
			if ((object)a == null)
				return (object)b == null;
			return a.Equals(b);
		}

		public static bool operator !=(SyncVersion a, SyncVersion b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return m_Guid.ToString() + ":" + m_Version.ToString();
		}
	}
}
