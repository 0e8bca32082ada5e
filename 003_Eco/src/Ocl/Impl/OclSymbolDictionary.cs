namespace Eco.Ocl.Impl
{
  using System;
  using System.Collections.Generic;
  using Eco.Ocl.Support;

  /// <summary>
  /// The operations an expression may call, by name. Installing an operation initializes it
  /// with the dictionary's support (its Init gives its name, formal parameters and result) and
  /// files it under its name. Names are matched without regard to case. Operations of one name
  /// are overloads told apart by their formal parameters: an operation whose formals are the
  /// same types as an installed one's replaces it.
  /// </summary>
  public class OclSymbolDictionary
  {
    private static readonly IOclOperation[] s_NoSymbols = new IOclOperation[0];

    private readonly IOclOperationSupport m_Support;
    private readonly Dictionary<string, List<IOclOperation>> m_Symbols =
      new Dictionary<string, List<IOclOperation>>(StringComparer.OrdinalIgnoreCase);

    public OclSymbolDictionary(IOclOperationSupport support)
    {
      if (support == null)
        throw new ArgumentNullException("support");
      m_Support = support;
    }

    /// <summary>
    /// The support that operations are installed with.
    /// </summary>
    public IOclOperationSupport Support
    {
      get { return m_Support; }
    }

    /// <summary>
    /// Initializes the operation and files it under its name, replacing an installed overload
    /// with the same formal parameter types.
    /// </summary>
    public void AddOperation(IOclOperation operation)
    {
      if (operation == null)
        throw new ArgumentNullException("operation");
      operation.Initialize(m_Support);
      List<IOclOperation> overloads;
      if (!m_Symbols.TryGetValue(operation.Name, out overloads))
      {
        overloads = new List<IOclOperation>();
        m_Symbols.Add(operation.Name, overloads);
      }
      for (int i = 0; i < overloads.Count; i++)
      {
        if (SameFormals(overloads[i], operation))
        {
          overloads[i] = operation;
          return;
        }
      }
      overloads.Add(operation);
    }

    /// <summary>
    /// The operations of the name; empty when there is none.
    /// </summary>
    public IOclOperation[] GetSymbols(string name)
    {
      List<IOclOperation> overloads;
      if (name == null || !m_Symbols.TryGetValue(name, out overloads))
        return s_NoSymbols;
      return overloads.ToArray();
    }

    private static bool SameFormals(IOclOperation op1, IOclOperation op2)
    {
      IOclType[] formals1 = op1.FormalParameters;
      IOclType[] formals2 = op2.FormalParameters;
      if (formals1.Length != formals2.Length || op1.RepeatParameters != op2.RepeatParameters)
        return false;
      for (int i = 0; i < formals1.Length; i++)
      {
        if (!formals1[i].IsSameType(formals2[i]))
          return false;
      }
      return true;
    }
  }
}
