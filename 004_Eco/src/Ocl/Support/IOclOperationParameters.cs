namespace Eco.Ocl.Support
{
	/// <summary>
	/// What an operation is checked or evaluated with: the argument values (the receiver first),
	/// the value that takes the result, and the subscribers of the evaluation.
	/// </summary>
	public interface IOclOperationParameters
	{
		/// <summary>
		/// The arguments, the receiver at index 0.
		/// </summary>
		IOclValue[] Values { get; }

		/// <summary>
		/// The value that the operation sets its result on.
		/// </summary>
		IOclValue Result { get; }

		/// <summary>
		/// The subscribers of the evaluation; never null while evaluating, its subscribers may be.
		/// </summary>
		SubscriberBlock SubscriberBlock { get; }
	}
}
