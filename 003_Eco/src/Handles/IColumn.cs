/*
 * Describes one column through read-only values: its name, expression, type name, flags, nesting
 * name and the text shown for a null element.
 */
namespace Eco.Handles
{
  public interface IColumn
  {
    string Name { get;}
    bool AsExternalId { get; }
    bool IsReadOnly { get; }
    string Expression { get; }
    bool IsEventDerived { get; }
    string TypeName { get;}
    bool IsNested { get; }
    string NestingName { get; }
    string NullElementRepresentation { get;}
  }
}
