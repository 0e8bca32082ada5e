namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Implemented by anything that can hand out the object it stands for.
	/// </summary>
	public interface IObjectProvider
	{
		IObject AsIObject();
	}
}
