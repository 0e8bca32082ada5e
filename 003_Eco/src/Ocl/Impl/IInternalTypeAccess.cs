/*
 * Declares a GetType method that returns an OclTypeImpl and is separate from object.GetType.
 */
namespace Eco.Ocl.Impl
{
  public interface IInternalTypeAccess
  {
    OclTypeImpl GetType();
  }
}
