namespace Eco.UmlRt
{
  /// <summary>
  /// Defines a package of the model.
  /// </summary>
  public interface IPackage : IModelElement
  {
    /// <summary>
    /// Gets the classes of the package.
    /// </summary>
    IClassCollection Classes { get; }

    /// <summary>
    /// Gets the associations of the package.
    /// </summary>
    IAssociationCollection Associations { get; }

    /// <summary>
    /// Gets the packages nested in the package.
    /// </summary>
    IPackageCollection Packages { get; }
  }
}
