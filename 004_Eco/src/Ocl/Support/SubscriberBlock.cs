using Eco.Subscription;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// The two subscribers of an evaluation: the one told when a value that was read changes, and
	/// the one told when the expression must subscribe again. Either may be null.
	/// </summary>
	public class SubscriberBlock
	{
		private readonly ISubscriber m_ValueChangeSubscriber;
		private readonly ISubscriber m_ResubscribeSubscriber;

		public SubscriberBlock(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			m_ValueChangeSubscriber = valueChangeSubscriber;
			m_ResubscribeSubscriber = resubscribeSubscriber;
		}

		/// <summary>
		/// Told when a value that the evaluation read changes.
		/// </summary>
		public ISubscriber ValueChangeSubscriber
		{
			get { return m_ValueChangeSubscriber; }
		}

		/// <summary>
		/// Told when what the evaluation navigated changes, so that it must subscribe again.
		/// </summary>
		public ISubscriber ResubscribeSubscriber
		{
			get { return m_ResubscribeSubscriber; }
		}
	}
}
