/*
 * Gives access to a further IHasEditableExpression object through one read-only property.
 */
namespace Eco.Handles
{
  public interface IHasSecondEditableExpression
  {
    IHasEditableExpression HasEditableExpression { get;}
  }
}
