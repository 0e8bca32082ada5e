namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a stereotype.
  /// </summary>
  public interface IStereotype : IModelElement
  {
  }
}
