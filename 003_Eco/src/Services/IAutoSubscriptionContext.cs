using System;
using Eco.Subscription;

namespace Eco.Services
{
	/// <summary>
	/// A running subscription of IAutoSubscriptionService; disposing it ends the subscription and
	/// makes the one it was started inside the running one again.
	/// </summary>
	public interface IAutoSubscriptionContext : IDisposable
	{
		/// <summary>
		/// The subscriber that the values read inside the subscription subscribe.
		/// </summary>
		ISubscriber Subscriber { get; }
	}
}
