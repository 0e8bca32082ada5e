using System;
using Eco.FrameworkImpl.Ocl;
using Eco.Ocl.Impl;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Zero-based OCL operation 'indexOf0'.
  /// </summary>
  public class IndexOf0 : OclOperationBase
  {
    /// <summary>
    /// Add instances of this operation to the supplied semantics and action language services.
    /// </summary>
    /// <param name="serviceProvider"></param>
    public static void InstallOperation(IEcoServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");
      EcoServiceHelper.GetOclService(serviceProvider).InstallOperation(new IndexOf0());
      EcoServiceHelper.GetActionLanguageService(serviceProvider).InstallOperation(new IndexOf0());
    }

    /// <summary>
    /// Evaluate the indexOf operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");

      IElementCollection col = oclParameters.Values[0].Element as IElementCollection;
      IElement el = oclParameters.Values[1].Element;
      // The result is zero-based, so the first element gives 0.
      int i = col.IndexOf(el);

      // Whatever IndexOf returns for an absent element is passed on unchanged as the result.
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, i));
    }

    /// <summary>
    /// Initialize the indexOf operation's name, probably operands and result type
    /// </summary>
    protected override void Init()
    {
      InternalInit("indexOf0", new IOclType[] { Support.ListType, Support.AnyType }, Support.IntegerType);
    }
  }
}
