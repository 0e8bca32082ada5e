namespace Eco.Ocl.Impl.BoldOclSemantics.Units
{
  using Eco.Ocl.Support;

  /// <summary>
  /// Helpers of the type checker: the formal parameter of an argument, and the names of the
  /// deduce methods for its messages.
  /// </summary>
  public static class BoldOclSemantics
  {
    /// <summary>
    /// The names of the deduce methods, indexed by their value in OclResultTypeDeduceMethod.
    /// </summary>
    public static readonly string[] BoldOclDeduceMethodName = new string[] {
      "Standard",
      "LargestTypeOfFirstTwo",
      "LargestTypeOfLast2",
      "LargestTypeOfLast3",
      "CollectionB",
      "CollectionS",
      "Sequence",
      "OrderedSet",
      "SequenceArg2",
      "ListElementType",
      "CopyLoopVar",
      "Common1MinesForPoints",
      "Common2MinesForPoints",
      "TypeOfFirstArg",
      "CopyClassifierArgB",
      "CollectionClassifier",
      "ClassifierAArgsClass",
      "ClassifierAArgsStructured",
      "ClassifierArgB",
      "CommonMatch",
      "RunTimeCalculatedForTypeOps" };

    /// <summary>
    /// The index of the formal parameter that argument argIndex of a call is checked against.
    /// Past the last formal, the last RepeatParameters formals are used again in turn: with 3
    /// formals and RepeatParameters 2, arguments 0 to 5 use formals 0, 1, 2, 1, 2, 1. An
    /// operation without repeated parameters gives its last formal.
    /// </summary>
    public static int GetFormArgIndex(int argIndex, IOclOperation operation)
    {
      int count = operation.FormalParameters.Length;
      if (argIndex < count)
        return argIndex;
      int repeat = operation.RepeatParameters;
      if (repeat <= 0 || repeat > count)
        return count - 1;
      return count - repeat + (argIndex - count) % repeat;
    }
  }
}
