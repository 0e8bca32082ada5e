/*
 * Exposes an expression string that can be both read and set, along with its kind, its static
 * context and its expected result type.
 */
using Eco.ObjectRepresentation.Impl;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
  public interface IHasEditableExpression
  {
    IStaticContext StaticContext { get; }
    string Expression { get; set; }
    ExpressionKind ExpressionKind { get;  }
    IClassifier ExpectedType { get; }
  }
}
