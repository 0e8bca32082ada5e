namespace Eco.Ocl.Impl
{
  using System.Collections.Generic;
  using System.Globalization;

  /// <summary>
  /// The variables in scope while an expression is checked or evaluated, innermost last. Some
  /// bindings are implicit: self (pushed with PushImplicitBinding), loop variables, and the
  /// variables named by MakeGenSymName (the unnamed loop variables of iterators and implicit
  /// collects). A name with no source is read as a member of the innermost implicit binding.
  /// </summary>
  public class OclEnvironment
  {
    private const string c_GenSymPrefix = "$gensym";

    private readonly List<OclVariableBinding> m_Bindings = new List<OclVariableBinding>();
    private readonly List<bool> m_IsImplicit = new List<bool>();
    private int m_GenSymCount;
    private OclVariableBinding m_NoContext;

    /// <summary>
    /// Brings a variable into scope, in front of those already there.
    /// </summary>
    public void PushBinding(OclVariableBinding binding)
    {
      if (binding == null)
        throw new System.ArgumentNullException("binding");
      m_Bindings.Add(binding);
      m_IsImplicit.Add(binding.IsLoopVar || IsGenSymName(binding.VariableName));
    }

    /// <summary>
    /// Brings a variable into scope as the implicit variable (self), whose members may be named
    /// without it.
    /// </summary>
    public void PushImplicitBinding(OclVariableBinding binding)
    {
      PushBinding(binding);
      m_IsImplicit[m_IsImplicit.Count - 1] = true;
    }

    /// <summary>
    /// Takes the innermost variable out of scope.
    /// </summary>
    public void popBinding()
    {
      if (m_Bindings.Count == 0)
        throw new System.InvalidOperationException("No variable binding to pop");
      m_Bindings.RemoveAt(m_Bindings.Count - 1);
      m_IsImplicit.RemoveAt(m_IsImplicit.Count - 1);
    }

    /// <summary>
    /// The innermost variable with the name, or null.
    /// </summary>
    public OclVariableBinding Lookup(string name)
    {
      for (int i = m_Bindings.Count - 1; i >= 0; i--)
      {
        if (m_Bindings[i].VariableName == name)
          return m_Bindings[i];
      }
      return null;
    }

    /// <summary>
    /// The innermost implicit variable. Without one (an expression with no context) it is a
    /// variable "self" of type Any, which has no members.
    /// </summary>
    public OclVariableBinding CurrentImplicitVariable()
    {
      for (int i = m_Bindings.Count - 1; i >= 0; i--)
      {
        if (m_IsImplicit[i])
          return m_Bindings[i];
      }
      if (m_NoContext == null)
      {
        m_NoContext = new OclVariableBinding();
        m_NoContext.VariableName = "self";
        m_NoContext.IsConstant = true;
      }
      return m_NoContext;
    }

    /// <summary>
    /// A new variable name that cannot clash with a name written in an expression.
    /// </summary>
    public string MakeGenSymName()
    {
      m_GenSymCount++;
      return c_GenSymPrefix + m_GenSymCount.ToString(CultureInfo.InvariantCulture);
    }

    private static bool IsGenSymName(string name)
    {
      return name != null && name.StartsWith(c_GenSymPrefix, System.StringComparison.Ordinal);
    }
  }
}
