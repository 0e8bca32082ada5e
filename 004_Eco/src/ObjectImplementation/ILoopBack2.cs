namespace Eco.ObjectImplementation
{
	/// <summary>
	/// A loopback whose content the framework can attach after the object has been made.
	/// </summary>
	public interface ILoopBack2 : ILoopBack
	{
		/// <summary>
		/// Attaches the content that holds the object's values; an object takes content once.
		/// </summary>
		void SetContent(IContent content);
	}
}
