/*
 * Exposes an external variable list through a single read-only property.
 */
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
  public interface IOclVariables
  {
    IExternalVariableList VariableList { get; }
  }
}
