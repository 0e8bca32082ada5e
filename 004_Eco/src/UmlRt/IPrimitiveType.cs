namespace Eco.UmlRt
{
  /// <summary>
  /// A simple type whose values may be converted when they are assigned to a member of another
  /// simple type.
  /// </summary>
  public interface IPrimitiveType : ISimpleType
  {
    /// <summary>
    /// The value converted for assignment to targetType; it is returned as it is when this type
    /// already is targetType. Throws InvalidCastException when no conversion exists.
    /// </summary>
    object AssignConvertAsObject(object value, IClassifier targetType);
  }
}
