using System;
using System.Runtime.Serialization;

using Eco.DataRepresentation;

namespace Eco.Persistence
{
	/// <summary>
	/// The values an update was based on: the storage must still hold them, member by member, or
	/// the update fails with an OptimisticLockingResult.
	/// </summary>
	[Serializable, DataContract]
	public sealed class OptimisticLockingPrecondition : UpdatePrecondition
	{
		[DataMember]
		private Datablock m_Datablock = new Datablock();

		/// <summary>
		/// The fetched values of the objects and members that the update rests on.
		/// </summary>
		public Datablock Datablock
		{
			get { return m_Datablock; }
		}
	}
}
