using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
	/// <summary>
	/// What must hold in the storage for an update to be written.
	/// </summary>
	[Serializable, DataContract]
	[KnownType(typeof(OptimisticLockingPrecondition))]
	public abstract class UpdatePrecondition
	{
	}
}
