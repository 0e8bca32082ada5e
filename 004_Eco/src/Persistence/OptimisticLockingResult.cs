using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Eco.DataRepresentation;

namespace Eco.Persistence
{
	/// <summary>
	/// A failed update whose optimistic-locking precondition did not hold. Conflicts holds the
	/// storage's contents of each object that differed; an object deleted in the storage comes back
	/// with ExistenceState Deleted.
	/// </summary>
	[Serializable, DataContract]
	public sealed class OptimisticLockingResult : UpdateResult
	{
		[DataMember]
		private List<ObjectContents> m_Conflicts = new List<ObjectContents>();

		public OptimisticLockingResult()
			: base(true)
		{
		}

		public List<ObjectContents> Conflicts
		{
			get { return m_Conflicts; }
		}
	}
}
