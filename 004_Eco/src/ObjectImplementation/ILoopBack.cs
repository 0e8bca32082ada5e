using System.ComponentModel;
using Eco.ObjectRepresentation;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// Implemented by the classes of the model. The framework reads and writes their members by
	/// index through it, and their property change events come from their content.
	/// </summary>
	public interface ILoopBack : IObjectProvider, IEcoObject, INotifyPropertyChanged
	{
		object get_MemberByIndex(int index);
		void set_MemberByIndex(int index, object value);
	}
}
