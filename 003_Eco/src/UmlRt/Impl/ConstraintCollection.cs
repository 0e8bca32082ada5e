namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of constraints.
	/// </summary>
	public class ConstraintCollection : ModelElementCollectionBaseY<IConstraint>, IConstraintCollection
	{
	}
}
