using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// The OCL operator '+' on two TimeSpans.
  /// </summary>
  public class OclTimeSpanAdd : OclOperationBase
  {
    /// <summary>
    /// Evaluate the operation; a null operand gives null.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      object a = Support.ConvertElement(Support.TimeSpanType, oclParameters.Values[0].Element);
      object b = Support.ConvertElement(Support.TimeSpanType, oclParameters.Values[1].Element);
      if ((a == null) || (b == null))
        oclParameters.Result.SetReferenceElement(null);
      else
        oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, (TimeSpan)a + (TimeSpan)b));
    }

    /// <summary>
    /// Initialize the operation's name, operands and result type.
    /// </summary>
    protected override void Init()
    {
      InternalInit("+", new IOclType[] { Support.TimeSpanType, Support.TimeSpanType }, Support.TimeSpanType);
      IsInfix = true;
      IsDotNotation = false;
    }
  }
}
