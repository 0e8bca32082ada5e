using Eco.ObjectRepresentation;

namespace Eco.ObjectImplementation
{
	/// <summary>
	/// Holds the values of one object of the model; the object's properties read and write their
	/// values here by index.
	/// </summary>
	public interface IContent
	{
		object get_MemberByIndex(int index);
		void set_MemberByIndex(int index, object value);

		IObjectInstance AsIObject();

		/// <summary>
		/// Throws unless the content is not yet bound to an object.
		/// </summary>
		void AssertLoopbackUnassigned();

		/// <summary>
		/// Called by a new object once the content has been attached to it.
		/// </summary>
		void LoopbackValid();
	}
}
