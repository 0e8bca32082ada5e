namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Ordered collection of the literals of an enumeration type.
	/// </summary>
	public class EnumerationLiteralCollection : ModelElementCollectionBaseY<IEnumerationLiteral>, IEnumerationLiteralCollection
	{
	}
}
