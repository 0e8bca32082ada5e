using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
	/// <summary>
	/// The outcome of IPersistenceMapper.Update; null or not Failed means that all was written.
	/// </summary>
	[Serializable, DataContract]
	[KnownType(typeof(OptimisticLockingResult))]
	public class UpdateResult
	{
		[DataMember]
		private bool m_Failed;

		public UpdateResult()
		{
		}

		public UpdateResult(bool failed)
		{
			m_Failed = failed;
		}

		/// <summary>
		/// True when nothing was written.
		/// </summary>
		public bool Failed
		{
			get { return m_Failed; }
			set { m_Failed = value; }
		}
	}
}
