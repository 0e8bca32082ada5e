namespace Eco.Cache
{
	/// <summary>
	/// Notification of a change, carrying a message.
	/// </summary>
	public delegate void ChangeDelegate(string message);
}
