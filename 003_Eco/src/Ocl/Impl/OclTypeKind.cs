namespace Eco.Ocl.Impl
{
  /// <summary>
  /// What an OclTypeImpl stands for: a classifier of the model, or one of the OCL types that the
  /// model has no classifier for.
  /// </summary>
  public enum OclTypeKind
  {
    /// <summary>A classifier of the model (a class, simple type, collection or tuple).</summary>
    Classifier,
    /// <summary>Any: every type conforms to it.</summary>
    Any,
    /// <summary>The type of a type literal.</summary>
    Type,
    /// <summary>An enumeration literal whose enumeration is not known yet; it conforms to every enumeration.</summary>
    EnumLiteral,
    /// <summary>The type every class conforms to.</summary>
    Object,
    /// <summary>A collection of a type that has no classifier.</summary>
    Collection
  }
}
