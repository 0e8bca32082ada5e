using System;
using Eco.UmlRt;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Base implementation for OCL operations that support calling methods
  /// </summary>
  public class OclMethodBase : OclOperationBase
  {
    readonly IMethod m_Method;

    /// <summary>
    /// Initializes a new instance of the <see cref="OclMethodBase"/> class.
    /// </summary>
    /// <param name="method">The model class method for this operation.</param>
    public OclMethodBase(IMethod method)
    {
      m_Method = method;
    }

    /// <summary>
    /// Evaluate the operation.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IObject obj = oclParameters.Values[0].Element as IObject;
      if (obj != null)
      {
        IObjectInstance oi = obj.ObjectInstance;
        // When the receiver is null or has no instance, the result is never set.
        if (oi != null && oi.AsObject != null)
        {
          // Slot 0 of the formal parameters is the receiver, so the method arguments start at
          // Values[1]; for two method parameters, FormalParameters has 3 entries and args has 2.
          IElement[] args = new IElement[FormalParameters.Length - 1];
          // Unpack and convert arguments
          for (int i = 1; i < FormalParameters.Length; i++)
          {
            args[i - 1] = oclParameters.Values[i].Element;
          }

          object result = null;

          if (m_Method.IsQuery)
          {
            // Query methods are invoked with the subscribers so the result is re-evaluated when
            // its inputs change.
            result = oi.InvokeQuery(m_Method, args,
              oclParameters.SubscriberBlock.ValueChangeSubscriber,
              oclParameters.SubscriberBlock.ResubscribeSubscriber);
          }
          else
          {
            result = oi.Invoke(m_Method, args);
          }

          // If operation is procedure, make OCL return a TBoldOclBoolean.
          if (m_Method.ReturnType == null)
            result = true;

          oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, result));
        }
      }
    }

    /// <summary>
    /// Initialize the operation's formal parameter types and result type.
    /// </summary>
    protected override void Init()
    {
      // Parameter 0 is the owning class, followed by the method's own parameters in order.
      IOclType[] formalParameters = new IOclType[m_Method.Parameters.Count + 1];
      formalParameters[0] = Support.GetOclTypeFor(m_Method.Owner);
      for (int i = 0; i < m_Method.Parameters.Count; i++)
      {
        formalParameters[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);
      }
      IOclType resultType;
      if (m_Method.ReturnType != null)
        resultType = Support.GetOclTypeFor(m_Method.ReturnType);
      else
        resultType = Support.BooleanType;

      base.InternalInit(m_Method.Name, formalParameters, resultType);
    }
  }

  /// <summary>
  /// OCL operation for calling methods
  /// </summary>
  public sealed class OclMethod : OclMethodBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OclMethod"/> class.
    /// </summary>
    /// <param name="method">The model method for this operation</param>
    public OclMethod(IMethod method)
      : base(method)
    {
    }
  }

  /// <summary>
  /// OCL operation for calling triggers
  /// </summary>
  public sealed class OclTrigger : OclMethodBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OclTrigger"/> class.
    /// </summary>
    /// <param name="method">The model trigger for this operation</param>
    public OclTrigger(IMethod method)
      : base(method)
    {
    }
  }

  /// <summary>
  /// Parallel to OclMethod and OclTrigger, but asks the object state machine about
  /// can-be-triggered use cases.
  /// </summary>
  public sealed class OclTriggerQuery : OclOperationBase
  {
    private readonly IMethod m_Method;
    /// <summary>
    /// Initializes a new instance of the <see cref="OclTriggerQuery"/> class.
    /// </summary>
    /// <param name="method">The model method for this operation.</param>
    public OclTriggerQuery(IMethod method)
    {
      if (method == null)
        throw new ArgumentNullException("method");
      m_Method = method;
    }

    /// <summary>
    /// Evaluate this operation.
    /// </summary>
    /// <param name="oclParameters"></param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      bool canDo = false;
      IObjectInstance oi = null;
      IObject obj = oclParameters.Values[0].Element as IObject;
      if (obj != null)
        oi = obj.ObjectInstance;
      if (oi != null && oi.StateMachine != null)
      {
        IObjectStateMachine stateMachine = oi.StateMachine;
        ITrigger trigger = null;
        // When several triggers of the method belong to the state machine, the last one found is
        // used.
        foreach (ITrigger potentialTrigger in m_Method.Triggers)
          if (stateMachine.GetTriggers().Contains(potentialTrigger))
            trigger = potentialTrigger;

        // Subscribes to state changes even when no trigger matches, so the answer updates once the
        // state changes.
        if (oclParameters.SubscriberBlock.ResubscribeSubscriber != null)
          stateMachine.SubscribeToState(oclParameters.SubscriberBlock.ResubscribeSubscriber);
        if (trigger != null)
        {
          IElement[] elemParams = new IElement[FormalParameters.Length-1];
          // Unpack and convert arguments
          for (int i = 1; i < FormalParameters.Length; i++)
            elemParams[i - 1] = oclParameters.Values[i].Element;

          canDo = stateMachine.CanTrigger(trigger, elemParams,
            oclParameters.SubscriberBlock.ValueChangeSubscriber,
            oclParameters.SubscriberBlock.ResubscribeSubscriber);
        }
      }
      // The result is false when there is no object, no state machine or no matching trigger.
      Support.MakeNewBoolean(oclParameters.Result, canDo);
    }

    /// <summary>
    /// Initialize the operation's formal parameter types and result type.
    /// </summary>
    protected override void Init()
    {
      IOclType[] formalParameters = new IOclType[m_Method.Parameters.Count + 1];
      formalParameters[0] = Support.GetOclTypeFor(m_Method.Owner);
      for (int i = 0; i < m_Method.Parameters.Count; i++)
      {
        formalParameters[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);
      }
      // The "?" suffix keeps the name apart from the trigger operation of the same name.
      base.InternalInit(m_Method.Name + "?", formalParameters, Support.BooleanType);
    }
  }

  /// <summary>
  /// OCL operation for calling method preconditons, same signature as the method, but ends with '?'.
  /// Can for example be referenced in queries to filter out values.
  /// </summary>
  public sealed class OclPreconditionQuery : OclOperationBase
  {
    readonly IMethod m_Method;
    /// <summary>
    /// Initializes a new instance of the <see cref="OclPreconditionQuery"/> class.
    /// </summary>
    /// <param name="method">The model method whose precondition this is.</param>
    public OclPreconditionQuery(IMethod method)
    {
      m_Method = method;
    }

    /// <summary>
    /// Evaluate this operation.
    /// </summary>
    /// <param name="oclParameters"></param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      IModifiableVariableList varList = Support.VariableFactory.CreateVariableList();
      // A method without a precondition can always be called, so the answer is true.
      if (m_Method.Precondition == null)
        Support.MakeNewBoolean(oclParameters.Result, true);
      else
      {
        for (int i = 1; i < FormalParameters.Length; i++)
          varList.Add(m_Method.Parameters[i - 1].Name, oclParameters.Values[i].Element);
        // The precondition is evaluated against the receiver in Values[0].
        IElement res = Support.OclService.EvaluateAndSubscribe(oclParameters.Values[0].Element, varList, m_Method.Precondition.Body,
          oclParameters.SubscriberBlock.ValueChangeSubscriber,
          oclParameters.SubscriberBlock.ResubscribeSubscriber);
        oclParameters.Result.SetOwnedElement(res);
      }
    }

    /// <summary>
    /// Initialize the formal parameter types and result type.
    /// </summary>
    protected override void Init()
    {
      IOclType[] formalParameters = new IOclType[m_Method.Parameters.Count + 1];
      formalParameters[0] = Support.GetOclTypeFor(m_Method.Owner);
      for (int i = 0; i < m_Method.Parameters.Count; i++)
      {
        formalParameters[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);
      }
      base.InternalInit(m_Method.Name + "?", formalParameters, Support.BooleanType);
    }
  }
}

namespace Eco.Ocl.Support
{
  /// <summary>
  /// base class for method installers
  /// </summary>
  public abstract class OclMethodInstaller
  {
    /// <summary>
    /// Installs single, non-overload method
    /// </summary>
    private static void InstallMethod(ITypeService typeService, IMethod method, OclMethodsFilter filter)
    {
      if (method.IsEcoCallable)
      {
        if (method.IsQuery)
        {
          // Queries install both a call operation and a precondition check, but only under the
          // IsQuery filter.
          if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
          {
            typeService.InstallOperation(new OclMethod(method));
            typeService.InstallOperation(new OclPreconditionQuery(method));
          }
        }
        else if (method.IsTrigger)
        {
          // Triggers split by filter: invoking needs NonQuery, while asking whether the trigger
          // can fire needs IsQuery.
          if ((filter & OclMethodsFilter.NonQuery) == OclMethodsFilter.NonQuery)
            typeService.InstallOperation(new OclTrigger(method));
          if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
            typeService.InstallOperation(new OclTriggerQuery(method));
        }
        else
        {
          if ((filter & OclMethodsFilter.NonQuery) == OclMethodsFilter.NonQuery)
            typeService.InstallOperation(new OclMethod(method));
          if ((filter & OclMethodsFilter.IsQuery) == OclMethodsFilter.IsQuery)
            typeService.InstallOperation(new OclPreconditionQuery(method));
        }
      }

      // Overloads are installed recursively, including those of methods that are not Eco-callable.
      foreach (IMethod meth in method.Overloads)
        InstallMethod(typeService, meth, filter);
    }

    /// <summary>
    /// Installs methods for a class
    /// </summary>
    /// <param name="typeService"></param>
    /// <param name="umlClass"></param>
    /// <param name="filter"></param>
    public static void InstallMethodsForClass(ITypeService typeService, IClass umlClass, OclMethodsFilter filter)
    {
      if (umlClass == null)
        throw new ArgumentNullException("umlClass");
      if (typeService == null)
        throw new ArgumentNullException("typeService");

      IMethod method;
      foreach (IFeature feature in umlClass.Features)
      {
        method = feature as IMethod;
        if (method != null)
          InstallMethod(typeService, method, filter);
      }
    }

    /// <summary>
    /// Installs methods for all typesystem-methods into the typeservice
    /// </summary>
    /// <param name="typeService"></param>
    /// <param name="typeSystem"></param>
    /// <param name="filter"></param>
    public static void InstallMethods(ITypeService typeService, IEcoTypeSystem typeSystem, OclMethodsFilter filter)
    {
      if (typeSystem == null)
        throw new ArgumentNullException("typeSystem");

      // Classes are installed only for a runnable type system; otherwise this does nothing.
      if (typeSystem.IsRunnable)
      {
        foreach (IClass umlClass in typeSystem.AllClasses)
          InstallMethodsForClass(typeService, umlClass, filter);
      }
    }

    /// <summary>
    /// Installs queryble methods for all typesystem-methods into the typeservice
    /// </summary>
    /// <param name="typeService"></param>
    /// <param name="typeSystem"></param>
    public static void InstallQueryMethods(ITypeService typeService, IEcoTypeSystem typeSystem)
    {
      InstallMethods(typeService, typeSystem, OclMethodsFilter.IsQuery);
    }

    /// <summary>
    /// Installs non-queryble methods for all typesystem-methods into the typeservice
    /// </summary>
    /// <param name="typeService"></param>
    /// <param name="typeSystem"></param>
    public static void InstallNonQueryMethods(ITypeService typeService, IEcoTypeSystem typeSystem)
    {
      InstallMethods(typeService, typeSystem, OclMethodsFilter.NonQuery);
    }
  }
}
