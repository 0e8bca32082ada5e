/*
 * Reports initialization errors with a browsable flag, a message and, in one overload, format
 * arguments.
 */
namespace Eco.UmlRt.Impl
{
  public interface IErrorLogger
  {
    void InitializationError(bool browsable, string message, object[] args);
    void InitializationError(bool browsable, string message);
  }
}
