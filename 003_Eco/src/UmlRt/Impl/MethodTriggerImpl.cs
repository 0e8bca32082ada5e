using System;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// A trigger of a state machine that is a trigger method of the machine's class. It has the
  /// method's name.
  /// </summary>
  public class MethodTriggerImpl : IMethodTrigger
  {
    private readonly IMethod m_Method;

    /// <summary>
    /// Creates the trigger of a method.
    /// </summary>
    public MethodTriggerImpl(IMethod method)
    {
      if (method == null)
        throw new ArgumentNullException("method");
      m_Method = method;
    }

    /// <summary>
    /// Gets the name of the trigger, which is the name of its method.
    /// </summary>
    public string Name
    {
      get { return m_Method.Name; }
    }

    /// <summary>
    /// Gets the method attached to the trigger.
    /// </summary>
    public IMethod Method
    {
      get { return m_Method; }
    }
  }
}
