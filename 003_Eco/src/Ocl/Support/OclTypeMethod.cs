using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// An OCL operation made from a public static method of a .NET type (the libraries
  /// OclStandardOperations, OclPsStandardOperations, OclPsStringOperations). Its formal
  /// parameters and result are the model's types of the method's parameter and return types, an
  /// IList&lt;T&gt; being a collection of T. The CLR names of operators give the OCL operators:
  /// op_Addition is "+", op_UnaryNegation "unary-", and so on; other methods keep their names.
  /// </summary>
  public class OclTypeMethod : OclOperationBase
  {
    private static readonly Dictionary<string, string> s_OperatorNames = MakeOperatorNames();

    private readonly MethodInfo m_Method;
    private Type[] m_ListElementTypes;

    /// <param name="method">A public static method with a return value.</param>
    public OclTypeMethod(MethodInfo method)
    {
      if (method == null)
        throw new ArgumentNullException("method");
      if (!method.IsStatic || (method.ReturnType == typeof(void)))
        throw new ArgumentException("An OCL operation needs a static method with a result: " + method.Name, "method");
      m_Method = method;
    }

    private static Dictionary<string, string> MakeOperatorNames()
    {
      Dictionary<string, string> result = new Dictionary<string, string>();
      result.Add("op_Addition", "+");
      result.Add("op_Subtraction", "-");
      result.Add("op_Multiply", "*");
      result.Add("op_Division", "/");
      result.Add("op_Modulus", "mod");
      result.Add("op_UnaryNegation", "unary-");
      result.Add("op_Equality", "=");
      result.Add("op_Inequality", "<>");
      result.Add("op_LessThan", "<");
      result.Add("op_GreaterThan", ">");
      result.Add("op_LessThanOrEqual", "<=");
      result.Add("op_GreaterThanOrEqual", ">=");
      return result;
    }

    /// <summary>
    /// The element type of an IList&lt;T&gt; parameter type; null for other types.
    /// </summary>
    private static Type ListElementType(Type type)
    {
      if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(IList<>)))
        return type.GetGenericArguments()[0];
      return null;
    }

    /// <summary>
    /// The model's type of a .NET type; the simple types the model lacks are added to it.
    /// </summary>
    private IOclType OclTypeOf(Type type)
    {
      Type elementType = ListElementType(type);
      if (elementType != null)
        return OclTypeOf(elementType).CollectionType;
      IClassifier classifier;
      EcoTypeSystem typeSystem = Support.Model as EcoTypeSystem;
      if (typeSystem != null)
        classifier = typeSystem.GetEnsuredSimpleType(type);
      else
        classifier = Support.Model.GetClassifierByType(type);
      if (classifier == null)
        throw EBoldOCLInternalError.CreateFmt("The model has no type for {0}, used by {1}.{2}", type.FullName, m_Method.DeclaringType.Name, m_Method.Name);
      return Support.GetOclTypeFor(classifier);
    }

    /// <summary>
    /// Evaluate the method over the arguments converted to its parameter types. A null argument
    /// for a parameter of a value type gives a null result; null elements of a list are left out.
    /// </summary>
    /// <param name="oclParameters">The parameters for the evaluation</param>
    public override void Evaluate(IOclOperationParameters oclParameters)
    {
      if (oclParameters == null)
        throw new ArgumentNullException("oclParameters");
      ParameterInfo[] parameters = m_Method.GetParameters();
      object[] arguments = new object[parameters.Length];
      for (int i = 0; i < parameters.Length; i++)
      {
        Type parameterType = parameters[i].ParameterType;
        if (m_ListElementTypes[i] != null)
          arguments[i] = ListArgument(m_ListElementTypes[i], FormalParameters[i].ElementType, oclParameters.Values[i]);
        else
        {
          object value = ConvertTo(parameterType, Support.ConvertElement(FormalParameters[i], oclParameters.Values[i].Element));
          if ((value == null) && parameterType.IsValueType)
          {
            oclParameters.Result.SetReferenceElement(null);
            return;
          }
          arguments[i] = value;
        }
      }
      object result;
      try
      {
        result = m_Method.Invoke(null, arguments);
      }
      catch (TargetInvocationException e)
      {
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "{0} failed: {1}", Name, e.InnerException.Message), e.InnerException);
      }
      oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, result));
    }

    private IList ListArgument(Type elementType, IOclType oclElementType, IOclValue value)
    {
      IList result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
      IElementCollection list = Support.GetAsList(value);
      if (list == null)
        return result;
      for (int i = 0; i < list.Count; i++)
      {
        object item = ConvertTo(elementType, Support.ConvertElement(oclElementType, list[i]));
        if (item != null)
          result.Add(item);
      }
      return result;
    }

    /// <summary>
    /// A value of another .NET type than the parameter's (an int for a long) is changed to it.
    /// </summary>
    private static object ConvertTo(Type type, object value)
    {
      if ((value == null) || type.IsInstanceOfType(value))
        return value;
      if ((value is IConvertible) && typeof(IConvertible).IsAssignableFrom(type))
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
      return value;
    }

    /// <summary>
    /// Initialize the operation from the method: its name, the types of its parameters and
    /// result; a binary operator is infix.
    /// </summary>
    protected override void Init()
    {
      ParameterInfo[] parameters = m_Method.GetParameters();
      IOclType[] formals = new IOclType[parameters.Length];
      m_ListElementTypes = new Type[parameters.Length];
      for (int i = 0; i < parameters.Length; i++)
      {
        formals[i] = OclTypeOf(parameters[i].ParameterType);
        m_ListElementTypes[i] = ListElementType(parameters[i].ParameterType);
      }
      string name;
      if (!s_OperatorNames.TryGetValue(m_Method.Name, out name))
        name = m_Method.Name;
      InternalInit(name, formals, OclTypeOf(m_Method.ReturnType));
      if ((name != m_Method.Name) && (parameters.Length == 2))
      {
        IsInfix = true;
        IsDotNotation = false;
      }
      else if (name != m_Method.Name)
        IsDotNotation = false;
    }
  }
}
