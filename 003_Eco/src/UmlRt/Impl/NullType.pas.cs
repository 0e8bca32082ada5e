namespace Eco.UmlRt.Impl
{
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.Interfaces;
using Eco.UmlRt;

	/// <summary>
	/// Umlclass for jitted mode
	///  </summary>
  sealed internal class NullType : UmlClass
  {

    /// <summary>
    /// Constructor.
    /// </summary>
    public NullType(EcoTypeSystem typeSystem)
      : base("<nil>", typeSystem)
    {
      // Ecoified immediately, with no super class and index -1, so its properties can be read at
      // once.
      Ecoify(-1);
    }

    /// <summary>
    /// Whether this class "is a" super class of itself
    /// </summary>
    public override bool IsA(IClassifier C2)
    {
      // The nil type conforms to every plain class in the same type system, acting as a bottom
      // type.
      return C2.ClassifierType == ClassifierType.VanillaType &&
        C2.TypeSystem == TypeSystem;
    }
	}
}
