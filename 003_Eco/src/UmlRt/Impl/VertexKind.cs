/*
 * Tells regular, initial and final states apart.
 */
namespace Eco.UmlRt.Impl
{
  public enum VertexKind
  {
    RegularState, 
    InitialState,
    FinalState
  }
}
