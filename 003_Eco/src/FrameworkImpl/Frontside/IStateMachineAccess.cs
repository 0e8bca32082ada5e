using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.FrameworkImpl.Frontside
{
	/// <summary>
	/// Internal interface that lets us access a state machine.
	/// </summary>
	public interface IStateMachineAccess : IObject
  {
    /// <summary>
    /// The instance that owns the state machine.
    /// </summary>
    IObjectInstance GetOwner();

    /// <summary>
    /// Set the state of the owner object.
    /// </summary>
    void SetState(IState state);

		/// <summary>
		/// Undo service for recording state changes made through SetState.
		/// </summary>
		IUndoService UndoService { get; }
	}
}
