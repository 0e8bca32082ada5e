using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Creates constants, variables and lists to use in expressions.
	/// </summary>
	public interface IVariableFactoryService
	{
		/// <summary>
		/// A read-only element of the type holding value: a simple value, an object reference, a
		/// tuple or a collection (value is then an element, or an enumeration of elements or values).
		/// </summary>
		IElement CreateConstant(IClassifier type, object value);

		/// <summary>
		/// A read-only element holding value, of the type of the model that value's .NET type is; an
		/// element is returned as a read-only copy, null as the null reference.
		/// </summary>
		IElement CreateConstant(object value);

		/// <summary>
		/// A writable element of the type; a simple type's variable holds its default content,
		/// a collection's is empty, an object reference's is null.
		/// </summary>
		IElement CreateVariable(IClassifier type);

		/// <summary>
		/// A writable element of the type of the model named typeName.
		/// </summary>
		IElement CreateVariable(string typeName);

		/// <summary>
		/// An empty list of objects that may hold objects of any class.
		/// </summary>
		IObjectList CreateUntypedObjectList(bool hasEventsDisabled);

		/// <summary>
		/// An empty list of named variables.
		/// </summary>
		IModifiableVariableList CreateVariableList();

		/// <summary>
		/// An empty list of objects of the class, or of its subclasses; with hasEventsDisabled the
		/// list tells no one of its changes.
		/// </summary>
		IObjectList CreateTypedObjectList(IClass umlClass, bool hasEventsDisabled);

		/// <summary>
		/// The reference to no object, of the type of nil.
		/// </summary>
		IObject NullReference { get; }

		/// <summary>
		/// The reference to no object, of the class.
		/// </summary>
		IObject CreateTypedNullReference(IClass umlClass);

		/// <summary>
		/// A list of no variables.
		/// </summary>
		IExternalVariableList EmptyVariableList { get; }
	}
}
