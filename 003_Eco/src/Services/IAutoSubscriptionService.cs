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
	}
}
