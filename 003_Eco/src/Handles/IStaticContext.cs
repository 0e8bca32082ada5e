using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// What an expression is checked against: the types, the type services, the variables it may
  /// name and the type of self.
  /// </summary>
  public interface IStaticContext
  {
    /// <summary>
    /// The TypeSystem from where all types are retrieved
    /// </summary>
    IEcoTypeSystem TypeSystem { get; }

    /// <summary>
    /// The service for retrieving information about OCL types
    /// </summary>
    IOclTypeService OclTypeService { get; }

    /// <summary>
    /// The service for retrieving information about persistent storage OCL types
    /// </summary>
    IOclPsTypeService OclPsTypeService { get; }

    /// <summary>
    /// The service for retrieving information about action language types
    /// </summary>
    IActionLanguageTypeService ActionLanguageTypeService { get; }

    /// <summary>
    /// The variables an expression may use
    /// </summary>
    IExternalVariableList VariableList { get; }

    /// <summary>
    /// The type of self
    /// </summary>
    IClassifier StaticUmlType { get; }
  }
}
