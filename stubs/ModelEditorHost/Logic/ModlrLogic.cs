// A stand-in for the model editor that hosts the documentation plug-in (002): how the editor shows
// features as text, and where the open model is.
using Eco.ModelLayer;

namespace Modlr.Logic
{
  public static class ModlrLogic
  {
    /// <summary>"name: Type", or the name alone when the attribute has no type.</summary>
    public static string AttributeText(Attribute attribute)
    {
      return string.IsNullOrEmpty(attribute.Type) ? attribute.Name : attribute.Name + ": " + attribute.Type;
    }

    /// <summary>"name(parameters): ReturnType", leaving out the parameters or the return type when told to.</summary>
    public static string MethodText(Method method, bool withParameters, bool withReturnType)
    {
      string text = method.Name + "(" + (withParameters ? method.Parameters : "") + ")";
      return withReturnType && !string.IsNullOrEmpty(method.ReturnType) ? text + ": " + method.ReturnType : text;
    }

    public static string GetLoadedFilePath() { return GA.Singleton.LoadedFilePath; }
  }
}
