using System.Reflection;
using Eco.Cache;
using Eco.UmlRt;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;


namespace Eco.Framework.Impl.Frontside
{
  /// <summary>
  /// Permits the creation of frontside proxies, which provide a strongly typed 
  /// frontside objectfor a given class
  /// </summary>
  public delegate object CreateFrontEndObjectDelegate(IClass umlClass, ConstructorInfo constructorInfo,
    IEcoServiceProvider sp);

  /// <summary>
  /// Used by frontside proxies to recreate themself from cached data
  /// </summary>
  public delegate object RecreateFrontEndObjectDelegate(IClass umlClass, ConstructorInfo constructorInfo,
    IContent content);









  /// <summary>
  /// Factory for frontside delegates that create frontend proxies
  /// </summary>
  public interface IFrontsideAdapterFactory
  {
    /// <summary>
    /// Make a frontside adapters
    /// </summary>
    object Make(DefaultFrontsideLocator locator, MultAssociationEndFrontsidePolicy policy);

  }

  /// <summary>
  /// Factory for frontside adapters of derived members
  /// </summary>
  public interface IFrontsideDerivedAdapterFactory
  {
    /// <summary>
    /// Make a derived frontside adapters
    /// </summary>
    object Make(DefaultFrontsideLocator locator, DerivedMemberFrontsidePolicy policy);

  }
}
