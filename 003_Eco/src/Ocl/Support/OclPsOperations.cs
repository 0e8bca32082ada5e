/*
 * Two OCL operations that write into the model: ':=' stores a value in a variable or property, and
 * 'setToNull' clears a property. Each Evaluate writes through the left element's AsObject and
 * returns that same element as a reference result, so the expression yields the modified target.
 * SemanticCheck for setToNull rejects any operand that is not a nullable attribute before
 * evaluation runs.
 */
namespace Eco.Ocl.Support
{
  #region Using directives
  using System;
  using Eco.FrameworkImpl.Ocl;
  using Eco.Interfaces;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Impl;
  using Eco.UmlRt;
  #endregion

  /// <summary>
  /// Assignment operator.
  /// </summary>
  public class OclAssign : OclOperationBase
  {
    /// <summary>
    /// Evaluate the := operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IElement leftSideValue = null;
      // A variable reference writes into its bound element; otherwise the operand must evaluate to
      // a property, or the assignment throws.
      if (oclParameters.Values[0] is TBoldOclVariableReference)
        leftSideValue = (oclParameters.Values[0] as TBoldOclVariableReference).VariableBinding.Element;
      else if (oclParameters.Values[0].Element is IProperty)
        leftSideValue = oclParameters.Values[0].Element;
      else
        throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sLeftSideMustBeProperty);

      IElement rightSide = oclParameters.Values[1].Element;
      object rightSideValueAsObject = null;
      // A null element or null value is stored as null unconverted; any other value is converted
      // from its own UML type to the left operand's UML type.
      if (rightSide != null && rightSide.AsObject != null)
        rightSideValueAsObject = rightSide.UmlType.ConvertAsObject(rightSide.AsObject, oclParameters.Values[0].OclType.UMLType);

      leftSideValue.AsObject = rightSideValueAsObject;
      // The result is a reference to the written element, not a copy.
      oclParameters.Result.SetReferenceElement(leftSideValue);
    }

    /// <summary>
    /// Initialize the := operation.
    /// </summary>
    protected override void Init()
    {
      InternalInit(":=", new IOclType[] { Support.AnyType, Support.AnyType }, OclResultTypeDeduceMethod.DeduceSame);
      // Infix, and marked as modifying its source because evaluation writes into the left operand.
      IsInfix = true;
      ModifiesSource = true;
      ArgsNeedCommonType = true;
    }
  }

  /// <summary>
  /// Set an attribute to null (with no type check).
  /// </summary>
  public class OclSetToNull : OclOperationBase
  {
    /// <summary>
    /// Evaluate the setToNull operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IProperty leftSideValue = oclParameters.Values[0].Element as IProperty;
      if (leftSideValue == null)
        throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sLeftSideMustBeProperty);

      // Evaluate itself does no type check; SemanticCheck below limits this to nullable
      // attributes.
      leftSideValue.AsObject = null;
      oclParameters.Result.SetReferenceElement(leftSideValue);
    }

    /// <summary>
    /// PSM check operation
    /// </summary>
    /// <param name="oclParameters">Operation parameters</param>
    public override void SemanticCheck(IOclOperationParameters oclParameters)
    {
      base.SemanticCheck(oclParameters);
      IOclValue leftOperand = oclParameters.Values[0];
      bool allowNull = false;
      // allowNull stays false unless the operand is a member whose meta is an attribute with
      // AllowNull, so association ends, variables and other expressions all fail.
      if (leftOperand is TBoldOclMember)
      {
        IStructuralFeature sf = (leftOperand as TBoldOclMember).MemberMeta;
        if (sf is IAttribute)
          allowNull = ((IAttribute)sf).AllowNull;
      }
      if (!allowNull)
        throw new EBoldOCLError(string.Format("{0}:setToNull can only be applied to nullable attributes", -1));
    }

    /// <summary>
    /// Initialize the setToNull operation.
    /// </summary>
    protected override void Init()
    {
      // A single operand, with the result type deduced from that left operand.
      InternalInit("setToNull", new IOclType[] { Support.AnyType }, OclResultTypeDeduceMethod.DeduceLeft);
      IsInfix = false;
      ModifiesSource = true;
      ArgsNeedCommonType = false;
    }
  }
}
