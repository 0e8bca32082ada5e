namespace Eco.Ocl.Support
{
  /// <summary>
  /// Low level (pseudo stratum) string operations
  /// </summary>
  public class OclPsStringOperations
  {
    /// <summary>
    /// Plus-operator for strings
    /// </summary>
    public static string op_Addition(string a, string b)
    {
      // Follows C# string concatenation, where a null operand acts as an empty string.
      return a + b;
    }
  }
}
