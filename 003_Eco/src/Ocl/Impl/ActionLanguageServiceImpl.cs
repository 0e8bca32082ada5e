namespace Eco.Ocl.Impl
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.Services;
  using Eco.UmlRt;

  /// <summary>
  /// The action language service of a type system: the operations that action-language
  /// expressions may call, the standard operations of OCL from the start. Running action
  /// expressions comes with the object runtime.
  /// </summary>
  public class ActionLanguageServiceImpl : IActionLanguageService
  {
    private readonly OclSymbolDictionary m_Symbols;

    /// <param name="typeSystem">The model the expressions are over.</param>
    /// <param name="serviceProvider">Gives the services that evaluation uses.</param>
    public ActionLanguageServiceImpl(IEcoTypeSystem typeSystem, IEcoServiceProvider serviceProvider)
    {
      if (typeSystem == null)
        throw new ArgumentNullException("typeSystem");
      m_Symbols = new OclSymbolDictionary(new OclSupport(typeSystem, serviceProvider));
      OclStandardOperationInstaller.Install(this);
    }

    public void InstallOperation(IOclOperation operation)
    {
      m_Symbols.AddOperation(operation);
    }
  }
}
