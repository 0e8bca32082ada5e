using System;
using System.Collections.Generic;
using System.Reflection;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Marks an OCL operation that an EcoSpace installs by itself: a class that implements
  /// IOclOperation and has a public constructor without parameters, or a public static method
  /// with a result, which becomes an operation of that name. The EcoSpace installs the marked
  /// operations of its own type and assembly when it is made, in the OCL service and in the
  /// action language service, or in the action language service only when ActionLanguageOnly is
  /// set (for operations that change objects).
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
  public sealed class EcoOclOperationAttribute : Attribute
  {
    /// <summary>
    /// True when the operation may be used only in the action language.
    /// </summary>
    public bool ActionLanguageOnly { get; set; }

    /// <summary>
    /// Installs the marked operations of ecoSpaceType's assembly; with includeModelAssemblies,
    /// those of the assemblies that hold the model's classes too. Each assembly is searched once.
    /// </summary>
    public static void InstallCustomOperations(Type ecoSpaceType, IOclService oclService,
      IActionLanguageService actionLanguageService, IEcoTypeSystem typeSystem, bool includeModelAssemblies)
    {
      if (ecoSpaceType == null)
        throw new ArgumentNullException("ecoSpaceType");
      List<Assembly> assemblies = new List<Assembly>();
      assemblies.Add(ecoSpaceType.Assembly);
      if (includeModelAssemblies && typeSystem != null)
      {
        foreach (IClass c in typeSystem.AllClasses)
        {
          if (c.ObjectType != null && !assemblies.Contains(c.ObjectType.Assembly))
            assemblies.Add(c.ObjectType.Assembly);
        }
      }
      foreach (Assembly assembly in assemblies)
      {
        foreach (Type type in TypesOf(assembly))
          InstallFromType(type, oclService, actionLanguageService);
      }
    }

    /// <summary>
    /// The types of the assembly that load; a type whose references are missing is left out.
    /// </summary>
    private static IEnumerable<Type> TypesOf(Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        List<Type> loaded = new List<Type>();
        foreach (Type type in e.Types)
        {
          if (type != null)
            loaded.Add(type);
        }
        return loaded;
      }
    }

    private static void InstallFromType(Type type, IOclService oclService, IActionLanguageService actionLanguageService)
    {
      EcoOclOperationAttribute mark = (EcoOclOperationAttribute)GetCustomAttribute(type, typeof(EcoOclOperationAttribute), false);
      if (mark != null && typeof(IOclOperation).IsAssignableFrom(type) && !type.IsAbstract)
      {
        // Each service gets an operation object of its own.
        if (!mark.ActionLanguageOnly && oclService != null)
          oclService.InstallOperation((IOclOperation)Activator.CreateInstance(type));
        if (actionLanguageService != null)
          actionLanguageService.InstallOperation((IOclOperation)Activator.CreateInstance(type));
      }
      foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
      {
        EcoOclOperationAttribute methodMark = (EcoOclOperationAttribute)GetCustomAttribute(method, typeof(EcoOclOperationAttribute), false);
        if (methodMark == null || method.ReturnType == typeof(void))
          continue;
        if (!methodMark.ActionLanguageOnly && oclService != null)
          oclService.InstallOperation(new OclTypeMethod(method));
        if (actionLanguageService != null)
          actionLanguageService.InstallOperation(new OclTypeMethod(method));
      }
    }
  }
}
