using System;
using System.Data;
using System.Globalization;

namespace Eco.Persistence.Default {
  /// <summary>
  /// Helpers of the column mappers. Strings are read in the invariant culture.
  /// </summary>
  public static class MappingUtils {
    /// <summary>True when both are null, or both are byte arrays with the same bytes.</summary>
    public static bool ByteArraysAreEqual(object value1, object value2) {
      if (value1 == null || value2 == null)
        return value1 == null && value2 == null;
      byte[] bytes1 = value1 as byte[];
      byte[] bytes2 = value2 as byte[];
      if (bytes1 == null || bytes2 == null || bytes1.Length != bytes2.Length)
        return false;
      for (int i = 0; i < bytes1.Length; i++)
        if (bytes1[i] != bytes2[i])
          return false;
      return true;
    }

    public static decimal ConvertStringToDecimal(string value) {
      return decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
    }

    public static long ConvertStringToInt64(string value) {
      return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// True when the DateTime and what a TIMESTAMP column holds are equal to the 1/10000 second
    /// that the column keeps, or both are null.
    /// </summary>
    public static bool TimestampsAreEqual(object value, object columnValue) {
      if (IsNull(value) || IsNull(columnValue))
        return IsNull(value) && IsNull(columnValue);
      return ((DateTime)value).Ticks / 1000 == Convert.ToDateTime(columnValue, CultureInfo.InvariantCulture).Ticks / 1000;
    }

    /// <summary>True for null and DBNull.</summary>
    public static bool IsNull(object value) {
      return value == null || value is DBNull;
    }

    /// <summary>
    /// Sets the parameter's type, and its value or DBNull; the type is set for a null value too.
    /// </summary>
    public static void SetParameter(IDataParameter parameter, DbType dbType, object value) {
      if (parameter == null)
        throw new ArgumentNullException("parameter");
      parameter.DbType = dbType;
      parameter.Value = IsNull(value) ? DBNull.Value : value;
    }
  }
}
