using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
	/// <summary>
	/// A condition that selects stored objects; a persistence mapper translates each kind it
	/// supports into its own query.
	/// </summary>
	[Serializable, DataContract]
	[KnownType(typeof(AllInstancesCondition))]
	public abstract class AbstractCondition
	{
	}
}
