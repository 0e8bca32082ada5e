namespace Eco.Ocl.Impl.Units
{
  using Eco.Ocl.Support;

  /// <summary>
  /// Helpers of the checker's and evaluator's call parameters.
  /// </summary>
  public static class BoldOclClasses
  {
    /// <summary>
    /// The most arguments a call may have: the capacity of a cleared parameter block.
    /// </summary>
    public const int MaxParameters = 64;

    /// <summary>
    /// Makes the parameters ready for a new call: no arguments (room for MaxParameters), no
    /// result, and no subscribers. The position is kept.
    /// </summary>
    public static void BoldClearOclSymbolParameters(ref TBoldOclSymbolParameters parameters)
    {
      if (parameters == null)
        parameters = new TBoldOclSymbolParameters();
      if (parameters.Values == null || parameters.Values.Length < MaxParameters)
        parameters.Values = new IOclValue[MaxParameters];
      else
        System.Array.Clear(parameters.Values, 0, parameters.Values.Length);
      parameters.ParamCount = 0;
      parameters.Result = null;
      parameters.SubscriberBlock = new SubscriberBlock(null, null);
    }
  }
}
