using Eco.Subscription;

namespace Eco.Services
{
	/// <summary>
	/// Keeps the subscriber that values read now subscribe to by themselves.
	/// </summary>
	public interface IAutoSubscriptionService
	{
		/// <summary>
		/// The subscriber of the innermost running subscription, or null.
		/// </summary>
		ISubscriber ActiveSubscriber { get; }

		/// <summary>
		/// The innermost running subscription, or null.
		/// </summary>
		IAutoSubscriptionContext ActiveContext { get; }

		/// <summary>
		/// Starts a subscription: until the returned context is disposed, the values read subscribe
		/// subscriber by themselves. A null subscriber makes the reads inside subscribe nothing.
		/// Subscriptions nest; they must be disposed in the reverse order of their start.
		/// </summary>
		IAutoSubscriptionContext StartSubscribe(ISubscriber subscriber);
	}
}
