namespace Eco.Ocl.Impl
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Eco.FrameworkImpl.Ocl;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.Services;
  using Eco.Subscription;
  using Eco.UmlRt;

  /// <summary>
  /// The OCL service of a type system: it parses an expression with OclParser, checks it with
  /// TBoldOclSemanticsVisitor against the operations installed here (the standard operations
  /// from the start) and evaluates it with OclEvaluatorVisitor. The expression is checked in an
  /// environment holding the constants true, false and nil, the variables passed in, and self
  /// (the context, the implicit variable whose members may be named without it). The checked
  /// trees of type queries are cached by context, variables and text; evaluation checks anew.
  /// Errors are EBoldOCLError exceptions whose messages start with the offset in the expression.
  /// </summary>
  public class OclServiceImpl : IOclService
  {
    private readonly IEcoTypeSystem m_TypeSystem;
    private readonly OclSupport m_Support;
    private readonly OclSymbolDictionary m_Symbols;
    private readonly Dictionary<string, OclNode> m_CheckedExpressions = new Dictionary<string, OclNode>();
    private readonly Dictionary<IClassifier, int> m_ContextIds = new Dictionary<IClassifier, int>();

    /// <param name="typeSystem">The model the expressions are over.</param>
    /// <param name="serviceProvider">Gives the variable factory (to make values) and the
    /// other services that evaluation uses; type queries do not need it.</param>
    public OclServiceImpl(IEcoTypeSystem typeSystem, IEcoServiceProvider serviceProvider)
    {
      if (typeSystem == null)
        throw new ArgumentNullException("typeSystem");
      m_TypeSystem = typeSystem;
      m_Support = new OclSupport(typeSystem, serviceProvider);
      m_Symbols = new OclSymbolDictionary(m_Support);
      OclStandardOperationInstaller.Install(this);
    }

    #region ITypeService Members

    public void InstallOperation(IOclOperation operation)
    {
      m_Symbols.AddOperation(operation);
      ClearCachedExpressions();
    }

    #endregion

    /// <summary>
    /// Forgets the checked expressions kept for type queries.
    /// </summary>
    public void ClearCachedExpressions()
    {
      lock (m_CheckedExpressions)
      {
        m_CheckedExpressions.Clear();
        m_ContextIds.Clear();
      }
    }

    #region IOclTypeService Members

    public IClassifier ExpressionType(string expression, IClassifier context, bool reRaise, IExternalVariableList variables)
    {
      if (IsEmpty(expression))
        return context;
      OclNode checkedRoot = CheckForType(expression, context, reRaise, variables);
      if (checkedRoot == null)
        return null;
      return checkedRoot.OclType.UMLType;
    }

    public bool ExpressionIsReadOnly(string expression, IClassifier context, bool reRaise, IExternalVariableList variables)
    {
      if (IsEmpty(expression))
        return true;
      OclNode checkedRoot = CheckForType(expression, context, reRaise, variables);
      if (checkedRoot == null)
        return true;
      TBoldOclMember member = checkedRoot as TBoldOclMember;
      if (member != null)
      {
        // A member read through a list (an implicit collect) gives a new list, not the member.
        if ((member.MemberMeta == null) || (member.MemberOf == null) || member.MemberOf.OclType.IsListType())
          return true;
        return member.MemberMeta.IsDerived && !member.MemberMeta.IsReverseDerived;
      }
      TBoldOclVariableReference variable = checkedRoot as TBoldOclVariableReference;
      if (variable != null)
        return (variable.VariableBinding == null) || variable.VariableBinding.IsConstant || variable.VariableBinding.IsLoopVar;
      return true;
    }

    public IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, bool reRaise, IExternalVariableList variables)
    {
      if (IsEmpty(expression))
        return null;
      TBoldOclMember member = CheckForType(expression, context, reRaise, variables) as TBoldOclMember;
      return member == null ? null : member.MemberMeta;
    }

    #endregion

    #region IOclService Members

    public IElement Evaluate(IElement root, string expression)
    {
      return DoEvaluate(root, null, null, expression, null, null);
    }

    public IElement Evaluate(IElement root, string expression, IExternalVariableList variables)
    {
      return DoEvaluate(root, null, variables, expression, null, null);
    }

    public IElement Evaluate(string expression, IExternalVariableList variables)
    {
      return DoEvaluate(null, null, variables, expression, null, null);
    }

    public IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
    {
      return DoEvaluate(root, null, null, expression, valueChangeSubscriber, resubscribeSubscriber);
    }

    public IElement EvaluateAndSubscribe(IElement root, IExternalVariableList variables, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
    {
      return DoEvaluate(root, null, variables, expression, valueChangeSubscriber, resubscribeSubscriber);
    }

    public IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, IExternalVariableList variables, string expression, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
    {
      return DoEvaluate(root, rootType, variables, expression, valueChangeSubscriber, resubscribeSubscriber);
    }

    #endregion

    private static bool IsEmpty(string expression)
    {
      return (expression == null) || (expression.Trim().Length == 0);
    }

    /// <summary>
    /// Parses, checks and evaluates. The context is rootType, else root's type; an empty
    /// expression gives root. Subscribers are told of changes of what was read (and of the
    /// variables and their values, for the resubscriber).
    /// </summary>
    private IElement DoEvaluate(IElement root, IClassifier rootType, IExternalVariableList variables, string expression,
      ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
    {
      if ((variables != null) && (resubscribeSubscriber != null))
      {
        variables.Subscribe(resubscribeSubscriber);
        foreach (IExternalVariable variable in variables)
          if (variable.Element != null)
            variable.Element.SubscribeToValue(resubscribeSubscriber);
      }
      if (IsEmpty(expression))
      {
        if ((root != null) && (valueChangeSubscriber != null))
          root.SubscribeToValue(valueChangeSubscriber);
        return root;
      }
      IClassifier context = rootType;
      if ((context == null) && (root != null))
        context = root.UmlType;
      OclEnvironment environment = MakeEnvironment(context, root, variables, true);
      OclNode tree = Check(expression, environment);
      OclEvaluatorVisitor evaluator = new OclEvaluatorVisitor(m_Support, new SubscriberBlock(valueChangeSubscriber, resubscribeSubscriber));
      return evaluator.Evaluate(tree);
    }

    /// <summary>
    /// The checked tree for a type query, from the cache when the same expression was checked
    /// on the same context with variables of the same names and types. Without reRaise an
    /// expression that does not check gives null.
    /// </summary>
    private OclNode CheckForType(string expression, IClassifier context, bool reRaise, IExternalVariableList variables)
    {
      if (expression == null)
        throw new ArgumentNullException("expression");
      string key = CacheKey(expression, context, variables);
      lock (m_CheckedExpressions)
      {
        OclNode cached;
        if (m_CheckedExpressions.TryGetValue(key, out cached))
          return cached;
      }
      OclNode result;
      try
      {
        result = Check(expression, MakeEnvironment(context, null, variables, false));
      }
      catch (EBoldOCLError)
      {
        if (reRaise)
          throw;
        return null;
      }
      lock (m_CheckedExpressions)
        m_CheckedExpressions[key] = result;
      return result;
    }

    private string CacheKey(string expression, IClassifier context, IExternalVariableList variables)
    {
      StringBuilder key = new StringBuilder();
      lock (m_CheckedExpressions)
      {
        if (context != null)
        {
          int id;
          if (!m_ContextIds.TryGetValue(context, out id))
          {
            id = m_ContextIds.Count + 1;
            m_ContextIds.Add(context, id);
          }
          key.Append(id);
        }
        key.Append('|');
        if (variables != null)
        {
          foreach (IExternalVariable variable in variables)
          {
            IClassifier type = TypeOfVariable(variable);
            int id = 0;
            if ((type != null) && !m_ContextIds.TryGetValue(type, out id))
            {
              id = m_ContextIds.Count + 1;
              m_ContextIds.Add(type, id);
            }
            key.Append(variable.Name).Append(':').Append(id).Append(';');
          }
        }
      }
      key.Append('|').Append(expression);
      return key.ToString();
    }

    private OclNode Check(string expression, OclEnvironment environment)
    {
      OclNode root = new OclParser(m_TypeSystem).Parse(expression);
      TBoldOclSemanticsVisitor checker = new TBoldOclSemanticsVisitor(m_Support, m_Symbols, environment, false);
      return checker.Traverse(root);
    }

    private static IClassifier TypeOfVariable(IExternalVariable variable)
    {
      if (variable.StaticUmlType != null)
        return variable.StaticUmlType;
      return variable.Element == null ? null : variable.Element.UmlType;
    }

    /// <summary>
    /// The environment of an expression: the constants true, false and nil, the variables, and
    /// self when there is a context. The values are set only for an evaluation (making them
    /// needs the variable factory).
    /// </summary>
    private OclEnvironment MakeEnvironment(IClassifier context, IElement root, IExternalVariableList variables, bool forEvaluation)
    {
      OclEnvironment environment = new OclEnvironment();
      environment.PushBinding(MakeConstant("true", m_Support.BooleanType, true, forEvaluation));
      environment.PushBinding(MakeConstant("false", m_Support.BooleanType, false, forEvaluation));
      environment.PushBinding(MakeConstant("nil", m_Support.GetOclTypeFor(m_TypeSystem.PredefinedTypes.NullType), null, forEvaluation));
      if (variables != null)
      {
        foreach (IExternalVariable variable in variables)
        {
          OclVariableBinding binding = new OclVariableBinding();
          binding.VariableName = variable.Name;
          IClassifier type = TypeOfVariable(variable);
          if (type != null)
            binding.OclType = m_Support.GetOclTypeFor(type);
          binding.SetReferenceElement(variable.Element);
          environment.PushBinding(binding);
        }
      }
      if (context != null)
      {
        OclVariableBinding self = new OclVariableBinding();
        self.VariableName = "self";
        self.IsConstant = true;
        self.OclType = m_Support.GetOclTypeFor(context);
        self.SetReferenceElement(root);
        environment.PushImplicitBinding(self);
      }
      return environment;
    }

    private OclVariableBinding MakeConstant(string name, IOclType type, object value, bool forEvaluation)
    {
      OclVariableBinding binding = new OclVariableBinding();
      binding.VariableName = name;
      binding.IsConstant = true;
      binding.OclType = type;
      if (forEvaluation)
        binding.SetOwnedElement(m_Support.CreateNewConstant(type, value));
      return binding;
    }
  }
}
