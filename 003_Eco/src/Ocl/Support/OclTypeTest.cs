using System;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation 'op(T)' that tests the type of a value against the type T ('oclIsKindOf',
  /// 'oclIsTypeOf'); the name and the test are given to the constructor. A null value is of no
  /// type.
  /// </summary>
  public class OclTypeTest : OclOperationBase
  {
    private readonly string m_OperationName;
    private readonly Func<IClassifier, IClassifier, bool> m_Test;

    /// <summary>
    /// An operation of the name that tests the value's type (first) against the wanted type.
    /// </summary>
    /// <param name="name">The operation's name, e.g. "oclIsKindOf"</param>
    /// <param name="test">The test of two (not null) types, e.g. (type, wanted) =&gt; type.ConformsTo(wanted)</param>
    public OclTypeTest(string name, Func<IClassifier, IClassifier, bool> test)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (test == null)
        throw new ArgumentNullException("test");
      m_OperationName = name;
      m_Test = test;
    }

    /// <summary>
    /// Evaluate the operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IClassifier type = OclValueHelper.RuntimeTypeOf(oclParameters.Values[0].Element);
      IClassifier wanted = oclParameters.Values[1].ClassifierValue;
      Support.MakeNewBoolean(oclParameters.Result, (type != null) && (wanted != null) && m_Test(type, wanted));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit(m_OperationName, new IOclType[] { Support.AnyType, Support.TypeType }, Support.BooleanType);
    }
  }
}
