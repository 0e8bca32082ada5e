/*
 * Bundles the services that element implementations draw on: the current auto-subscriber, the
 * variable factory, the type system, the object factory and the general service provider.
 */
using Eco.Subscription;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation.Impl;

namespace Eco.ObjectRepresentation.Impl
{
  public interface IElementImplContext
  {
    ISubscriber CurrentAutoSubscriber { get;}
    IVariableFactoryService VariableFactoryService { get;}
    IEcoTypeSystem TypeSystem { get; }
    IObjectFactoryService ObjectFactoryService { get; }
    IEcoServiceProvider ServiceProvider { get; }
    
  }

}
