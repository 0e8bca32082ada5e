namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Ordered collection of the parameters of a method.
	/// </summary>
	public class ParameterCollection : ModelElementCollectionBaseY<IParameter>, IParameterCollection
	{
	}
}
