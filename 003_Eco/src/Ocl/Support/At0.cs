namespace Eco.Ocl.Support
{
  #region Using directives
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Impl;
  using Eco.Services;
  #endregion

  /// <summary>
  /// Zero-based OCL operation 'at0'.
  /// </summary>
  public class At0 : OclOperationBase
  {
    /// <summary>
    /// Add instances of this operation to the supplied semantics and action language services.
    /// </summary>
    /// <param name="serviceProvider"></param>
    public static void InstallOperation(IEcoServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");
      EcoServiceHelper.GetOclService(serviceProvider).InstallOperation(new At0());
      EcoServiceHelper.GetActionLanguageService(serviceProvider).InstallOperation(new At0());
    }

    /// <summary>
    /// Evaluate the at operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");

      IElementCollection col = oclParameters.Values[0].Element as IElementCollection;
      // The operand must already be boxed as an int; other numeric boxes fail the cast.
      int i = Convert.ToInt32((int)oclParameters.Values[1].Element.AsObject);
      // Index 0 is the first element; an out-of-range index is passed directly to the collection
      // indexer.
      IElement el = col[i];
      oclParameters.Result.SetReferenceElement(el);
    }

    /// <summary>
    /// Initialize the at operation's name, probably operands and result type
    /// </summary>
    protected override void Init()
    {
      InternalInit("at0", new IOclType[] { Support.ListType, Support.IntegerType }, OclResultTypeDeduceMethod.DeduceElementType);
    }
  }
}
