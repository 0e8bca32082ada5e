namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Tells why an object may not be deleted.
	/// </summary>
	public interface INonDeletableReason
	{
	}
}
