/*
 * Receives a callback naming the association end whose multi-link changed.
 */
using Eco.UmlRt;

namespace Eco.Services
{
  public interface IMultiLinkCatcher
  {
    void MultiLinkModified(IAssociationEnd ae);
  }
}
