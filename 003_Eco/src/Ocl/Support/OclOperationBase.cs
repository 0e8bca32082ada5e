using System;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Base of the OCL operations. Installing an operation calls Initialize with the support of
  /// the dictionary it goes in; that calls Init, where the operation gives its name, formal
  /// parameters and result type (or deduce method) to InternalInit and sets its flags.
  /// An operation is a postfix call written with dot notation unless it says otherwise.
  /// </summary>
  public abstract class OclOperationBase : IOclOperation
  {
    private IOclOperationSupport m_Support;
    private string m_Name;
    private IOclType[] m_FormalParameters;
    private IOclType m_ResultType;
    private OclResultTypeDeduceMethod m_DeduceMethod;
    private int m_RepeatParameters;
    private bool m_IsTypeOperation;
    private bool m_IsInfix;
    private bool m_IsDotNotation = true;
    private bool m_UseIncaseOfAmbiguity;
    private bool m_ArgsNeedCommonType;
    private bool m_ModifiesSource;

    /// <summary>
    /// Sets up the operation's name, formal parameters and result; called once when it is
    /// installed, with Support set.
    /// </summary>
    protected abstract void Init();

    /// <summary>
    /// Evaluates a call, setting the result on oclParameters.Result.
    /// </summary>
    public abstract void Evaluate(IOclOperationParameters oclParameters);

    /// <summary>
    /// Checks a call once its types are known; the base accepts every call.
    /// </summary>
    public virtual void SemanticCheck(IOclOperationParameters oclParameters)
    {
    }

    /// <summary>
    /// The result type of a call, for operations whose DeduceMethod is
    /// RunTimeCalculatedForTypeOps; they override this.
    /// </summary>
    public virtual IOclType CalculateReturnType(IOclOperationParameters oclParameters)
    {
      throw EBoldOCLInternalError.CreateFmt("{0}:Operation {1} does not calculate its return type", -1, Name);
    }

    public void Initialize(IOclOperationSupport support)
    {
      if (support == null)
        throw new ArgumentNullException("support");
      m_Support = support;
      Init();
      if (string.IsNullOrEmpty(m_Name) || m_FormalParameters == null)
        throw EBoldOCLInternalError.CreateFmt("Operation {0} was not initialized by its Init", GetType().FullName);
    }

    /// <summary>
    /// Sets the name, the formal parameters (the receiver first) and the declared result type.
    /// </summary>
    protected void InternalInit(string name, IOclType[] formalParameters, IOclType resultType)
    {
      InternalInit(name, formalParameters, resultType, OclResultTypeDeduceMethod.Standard);
    }

    /// <summary>
    /// Sets the name, the formal parameters (the receiver first) and how the checker deduces the
    /// result type.
    /// </summary>
    protected void InternalInit(string name, IOclType[] formalParameters, OclResultTypeDeduceMethod deduceMethod)
    {
      InternalInit(name, formalParameters, null, deduceMethod);
    }

    private void InternalInit(string name, IOclType[] formalParameters, IOclType resultType, OclResultTypeDeduceMethod deduceMethod)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (formalParameters == null)
        throw new ArgumentNullException("formalParameters");
      for (int i = 0; i < formalParameters.Length; i++)
        if (formalParameters[i] == null)
          throw EBoldOCLInternalError.CreateFmt("Formal parameter {0} of operation {1} has no type", i, name);
      if (deduceMethod == OclResultTypeDeduceMethod.Standard && resultType == null)
        throw EBoldOCLInternalError.CreateFmt("Operation {0} has no result type", name);
      m_Name = name;
      m_FormalParameters = formalParameters;
      m_ResultType = resultType;
      m_DeduceMethod = deduceMethod;
    }

    /// <summary>
    /// The support the operation was installed with.
    /// </summary>
    protected IOclOperationSupport Support
    {
      get { return m_Support; }
    }

    public string Name
    {
      get { return m_Name; }
    }

    public IOclType[] FormalParameters
    {
      get { return m_FormalParameters; }
    }

    public IOclType ResultType
    {
      get { return m_ResultType; }
    }

    public OclResultTypeDeduceMethod DeduceMethod
    {
      get { return m_DeduceMethod; }
    }

    public int RepeatParameters
    {
      get { return m_RepeatParameters; }
      protected set { m_RepeatParameters = value; }
    }

    public bool IsTypeOperation
    {
      get { return m_IsTypeOperation; }
      protected set { m_IsTypeOperation = value; }
    }

    /// <summary>
    /// An infix operator is not a postfix call.
    /// </summary>
    public bool IsInfix
    {
      get { return m_IsInfix; }
      protected set { m_IsInfix = value; }
    }

    public bool IsPostFix
    {
      get { return !m_IsInfix; }
    }

    public bool IsDotNotation
    {
      get { return m_IsDotNotation; }
      protected set { m_IsDotNotation = value; }
    }

    public bool UseIncaseOfAmbiguity
    {
      get { return m_UseIncaseOfAmbiguity; }
      protected set { m_UseIncaseOfAmbiguity = value; }
    }

    public bool ArgsNeedCommonType
    {
      get { return m_ArgsNeedCommonType; }
      protected set { m_ArgsNeedCommonType = value; }
    }

    public bool ModifiesSource
    {
      get { return m_ModifiesSource; }
      protected set { m_ModifiesSource = value; }
    }
  }
}
