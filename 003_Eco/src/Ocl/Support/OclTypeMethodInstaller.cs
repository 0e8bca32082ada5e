using System.Reflection;
using System.Text;
using Eco.Ocl.Impl.BoldOclSemantics.Units;
using Eco.Services;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Helpers for operations made from methods of .NET types.
  /// </summary>
  public static class OclTypeMethodInstaller
  {
    /// <summary>
    /// Installs each public static method of the type that has a result as an operation
    /// (an OclTypeMethod) of the service.
    /// </summary>
    public static void InstallTypeMethods(ITypeService typeService, System.Type type)
    {
      if (typeService == null)
        throw new System.ArgumentNullException("typeService");
      if (type == null)
        throw new System.ArgumentNullException("type");
      foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
      {
        if (method.ReturnType != typeof(void))
          typeService.InstallOperation(new OclTypeMethod(method));
      }
    }

    /// <summary>
    /// The signature of an operation as messages show it: "Receiver.name(Arg, ...): Result" for
    /// a postfix operation, "Left name Right: Result" for an infix one. A result that the checker
    /// deduces shows the deduce method, and repeated parameters end with "...".
    /// </summary>
    public static string GetOpSignature(IOclOperation operation)
    {
      if (operation == null)
        throw new System.ArgumentNullException("operation");
      IOclType[] formals = operation.FormalParameters;
      StringBuilder result = new StringBuilder();
      if (formals.Length > 0)
        result.Append(formals[0].Name());
      if (operation.IsPostFix)
        result.Append('.').Append(operation.Name).Append('(');
      else
        result.Append(' ').Append(operation.Name).Append(' ');
      for (int i = 1; i < formals.Length; i++)
      {
        if (i > 1)
          result.Append(", ");
        result.Append(formals[i].Name());
      }
      if (operation.RepeatParameters > 0)
        result.Append(", ...");
      if (operation.IsPostFix)
        result.Append(')');
      result.Append(": ");
      if (operation.DeduceMethod == OclResultTypeDeduceMethod.Standard)
        result.Append(operation.ResultType.Name());
      else
        result.Append(BoldOclSemantics.BoldOclDeduceMethodName[(int)operation.DeduceMethod]);
      return result.ToString();
    }
  }
}
