using System;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Base of the column mappers: the type check of values and column values, and the comparison
  /// of a value with what its column holds.
  /// </summary>
  public abstract class AbstractSingleColumnAttribute {
    /// <summary>
    /// Throws ArgumentException when the value is not of the type; null and DBNull pass.
    /// </summary>
    protected void EnsureType(object value, Type type) {
      if (value == null || value is DBNull || type.IsInstanceOfType(value))
        return;
      throw new ArgumentException(string.Format("{0}: a value of type {1} cannot be cast to {2}",
        GetType().Name, value.GetType().FullName, type.FullName), "value");
    }

    /// <summary>The value for what the column holds; DBNull becomes null.</summary>
    public abstract object ColumnToValue(object columnValue);

    /// <summary>True when the value equals the column's value.</summary>
    public virtual bool IsEqual(object value, object columnValue) {
      return object.Equals(value, ColumnToValue(columnValue));
    }
  }
}
