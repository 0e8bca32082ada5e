using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// The type of an OCL expression: Any, Type (the type of a type literal), or a type of the model
	/// (a class, a simple type, a collection or a tuple) given by its classifier.
	/// </summary>
	public interface IOclType
	{
		/// <summary>
		/// The classifier of the model that this type stands for; null for Any and Type.
		/// </summary>
		IClassifier UMLType { get; }

		/// <summary>
		/// The element type of a collection type; null for other types.
		/// </summary>
		IOclType ElementType { get; }

		/// <summary>
		/// The collection type whose elements are of this type.
		/// </summary>
		IOclType CollectionType { get; }

		/// <summary>
		/// Whether the type has a classifier of the model (false for Any and Type).
		/// </summary>
		bool HasUmlType();

		/// <summary>
		/// The name of the type, as error messages show it.
		/// </summary>
		string Name();

		/// <summary>
		/// Whether both are the same type.
		/// </summary>
		bool IsSameType(IOclType other);

		/// <summary>
		/// Whether a value of this type may be used where the other type is expected. Every type
		/// conforms to Any.
		/// </summary>
		bool ConformsTo(IOclType other);

		/// <summary>
		/// The most specific type that both types conform to; a type without a classifier when
		/// there is none.
		/// </summary>
		IOclType LeastCommonType(IOclType other);

		/// <summary>
		/// Whether the type is a collection type.
		/// </summary>
		bool IsListType();

		/// <summary>
		/// Whether the type is an enumeration.
		/// </summary>
		bool IsEnumType();

		/// <summary>
		/// Whether the type has structural features (a class or a tuple).
		/// </summary>
		bool IsFeaturedType();

		/// <summary>
		/// Whether the type is a simple type other than an enumeration.
		/// </summary>
		bool IsPrimitiveType();

		/// <summary>
		/// Whether the type is a class.
		/// </summary>
		bool IsObjectType();

		/// <summary>
		/// Whether the type is a simple type, enumerations included.
		/// </summary>
		bool IsSimpleType();

		/// <summary>
		/// The bag of this collection's elements (OCL keeps one collection type for all kinds).
		/// </summary>
		IOclType BagType();

		/// <summary>
		/// The set of this collection's elements.
		/// </summary>
		IOclType SetType();

		/// <summary>
		/// The sequence of this collection's elements.
		/// </summary>
		IOclType SequenceType();

		/// <summary>
		/// The ordered set of this collection's elements.
		/// </summary>
		IOclType OrderedSetType();
	}
}
