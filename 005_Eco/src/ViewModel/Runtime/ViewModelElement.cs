/*
 * Base type that exposes a tagged-value collection; only code in the same assembly can assign it.
 */
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
  public class ViewModelElement
  {
    public ITaggedValueCollection TaggedValues { get; internal set; }
  }
}
