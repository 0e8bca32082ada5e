using System;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Names the help text of an OCL operation (an operation class, or a method of a static
  /// library) as "ResourceClass:Key".
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
  public sealed class EcoOclOperationResourcedHelpAttribute : Attribute
  {
    private readonly string m_ResourceName;

    public EcoOclOperationResourcedHelpAttribute(string resourceName)
    {
      m_ResourceName = resourceName;
    }

    /// <summary>
    /// The resource class and key, as "ResourceClass:Key".
    /// </summary>
    public string ResourceName
    {
      get { return m_ResourceName; }
    }
  }
}
