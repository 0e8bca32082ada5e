namespace Eco.Ocl.Impl
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.Services;
  using Eco.UmlRt;

  /// <summary>
  /// The action language service of a type system: the operations that action-language
  /// expressions may call, the standard operations of OCL from the start. Expressions are
  /// parsed, checked and run by an OCL service of its own, which has the same operations.
  /// </summary>
  public class ActionLanguageServiceImpl : IActionLanguageService
  {
    private readonly OclSymbolDictionary m_Symbols;
    private readonly OclServiceImpl m_Evaluator;

    /// <param name="typeSystem">The model the expressions are over.</param>
    /// <param name="serviceProvider">Gives the services that evaluation uses.</param>
    public ActionLanguageServiceImpl(IEcoTypeSystem typeSystem, IEcoServiceProvider serviceProvider)
    {
      if (typeSystem == null)
        throw new ArgumentNullException("typeSystem");
      m_Symbols = new OclSymbolDictionary(new OclSupport(typeSystem, serviceProvider));
      m_Evaluator = new OclServiceImpl(typeSystem, serviceProvider);
      OclStandardOperationInstaller.Install(this);
    }

    public void InstallOperation(IOclOperation operation)
    {
      m_Symbols.AddOperation(operation);
      m_Evaluator.InstallOperation(operation);
    }

    public IElement Evaluate(IElement root, string expression)
    {
      return m_Evaluator.Evaluate(root, expression);
    }

    public IElement Evaluate(IElement root, string expression, IExternalVariableList variables)
    {
      return m_Evaluator.Evaluate(root, expression, variables);
    }

    /// <summary>
    /// Runs the expression for what it does; its value is dropped.
    /// </summary>
    public void Execute(IElement root, string expression)
    {
      m_Evaluator.Evaluate(root, expression);
    }

    public void Execute(IElement root, string expression, IExternalVariableList variables)
    {
      m_Evaluator.Evaluate(root, expression, variables);
    }
  }
}
