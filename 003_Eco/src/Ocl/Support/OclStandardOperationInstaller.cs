using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Eco.Services;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Installs the standard operations of OCL in a service: the operators and operations written
  /// as classes here (among them at0, indexOf0, the date and time type operations and the sum of
  /// time spans) and the static libraries OclStandardOperations,
  /// OclPsStandardOperations and OclPsStringOperations through OclTypeMethodInstaller.
  /// </summary>
  public static class OclStandardOperationInstaller
  {
    /// <summary>
    /// Installs every standard operation in the service. Where a collection operation and a
    /// String operation share a name (size), the collection's comes first, so that it is the one
    /// chosen for a collection of Strings.
    /// </summary>
    public static void Install(ITypeService typeService)
    {
      if (typeService == null)
        throw new ArgumentNullException("typeService");
      IOclOperation[] operations = new IOclOperation[]
      {
        // Boolean operators and control
        new OclAnd(), new OclOr(), new OclXor(), new OclImplies(), new OclNot(),
        new OclIf(), new OclLet(), new OclSequenceOperation(),
        // Equality and ordering
        new OclEqual(), new OclNotEqual(),
        new OclLess(), new OclGreater(), new OclLessOrEqual(), new OclGreaterOrEqual(),
        // Numbers (+ - * / and unary minus come from OclPsStandardOperations)
        new OclInfixOperator<int, int, int>("div", (a, b) => a / b), new OclInfixOperator<int, int, int>("mod", (a, b) => a % b),
        new OclAbs(),
        new OclRoundToInteger("round", x => Math.Round(x, MidpointRounding.AwayFromZero)),
        new OclRoundToInteger("floor", Math.Floor),
        new OclMinMax("max", c => c >= 0), new OclMinMax("min", c => c <= 0),
        // Collections and iterators
        new OclCollectionSize(), new OclIsEmpty(), new OclNotEmpty(), new OclCount(),
        new OclIncludes(), new OclExcludes(), new OclFirst(), new OclLast(), new OclAt(),
        new At0(), new IndexOf0(),
        new OclUnion(), new OclIntersection(), new OclIncluding(), new OclExcluding(),
        new OclAsSet(),
        new OclAsCollection("asSequence", OclResultTypeDeduceMethod.Sequence),
        new OclAsCollection("asBag", OclResultTypeDeduceMethod.CollectionB),
        new TimeSpanSum(),
        new OclSelect(), new OclReject(), new OclCollect(), new OclForAll(), new OclExists(),
        new OclOrderBy(), new OclOrderDescending(), new OclUnique(),
        // Strings (+ comes from OclStandardOperations and OclPsStringOperations)
        new OclStringSize(), new OclStringConcat(),
        new OclStringConversion("toUpper", s => s.ToUpper(CultureInfo.CurrentCulture)),
        new OclStringConversion("toLower", s => s.ToLower(CultureInfo.CurrentCulture)),
        new OclSubstring(), new OclAsString(),
        new OclSqlLike("sqlLike", RegexOptions.None), new OclSqlLike("sqlLikeCaseInsensitive", RegexOptions.IgnoreCase),
        // Date and time
        new DateTimeDate(), new DateTimeTime(),
        new OclInfixOperator<DateTime, DateTime, TimeSpan>("-", (a, b) => a - b),
        new OclInfixOperator<DateTime, TimeSpan, DateTime>("+", (d, t) => d + t),
        new OclInfixOperator<DateTime, TimeSpan, DateTime>("-", (d, t) => d - t),
        new OclInfixOperator<TimeSpan, TimeSpan, TimeSpan>("+", (a, b) => a + b),
        new OclInfixOperator<TimeSpan, TimeSpan, TimeSpan>("-", (a, b) => a - b),
        new OclDateTimePart("year", d => d.Year), new OclDateTimePart("month", d => d.Month),
        new OclDateTimePart("day", d => d.Day), new OclDateTimePart("hour", d => d.Hour),
        new OclDateTimePart("minute", d => d.Minute), new OclDateTimePart("second", d => d.Second),
        // Any value and types
        new OclIsNull(),
        new OclTypeTest("oclIsKindOf", (type, wanted) => type.ConformsTo(wanted)),
        new OclTypeTest("oclIsTypeOf", (type, wanted) => (type == wanted) || type.IsSame(wanted)),
        new OclAsType(), new OclAllInstances()
      };
      foreach (IOclOperation operation in operations)
        typeService.InstallOperation(operation);
      OclTypeMethodInstaller.InstallTypeMethods(typeService, typeof(OclPsStandardOperations));
      OclTypeMethodInstaller.InstallTypeMethods(typeService, typeof(OclStandardOperations));
      OclTypeMethodInstaller.InstallTypeMethods(typeService, typeof(OclPsStringOperations));
    }
  }
}
