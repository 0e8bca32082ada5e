using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// A value that an operation reads or writes: a node of a checked expression, with its type, the
	/// classifier it names when it is a type literal, and the element it evaluated to.
	/// </summary>
	public interface IOclValue
	{
		/// <summary>
		/// The element the value holds; null before evaluation and for a null result.
		/// </summary>
		IElement Element { get; }

		/// <summary>
		/// The OCL type of the value.
		/// </summary>
		IOclType OclType { get; }

		/// <summary>
		/// The classifier named by a type literal; null for other values.
		/// </summary>
		IClassifier ClassifierValue { get; }

		/// <summary>
		/// Holds an element owned by someone else (a member, an object, a variable's value).
		/// </summary>
		void SetReferenceElement(IElement element);

		/// <summary>
		/// Holds an element that the value owns (a new constant or list made by an operation).
		/// </summary>
		void SetOwnedElement(IElement element);
	}
}
