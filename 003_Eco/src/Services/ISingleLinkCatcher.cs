/*
 * Receives the association end along with the old and new objects when a single link changes.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
  public interface ISingleLinkCatcher
  {
    void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue);
  }
}
