using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The framework's view of an object of the model, as an element.
	/// </summary>
	public interface IObject : IElement, IFeatured, IEcoObject
	{
		/// <summary>
		/// The class of the object.
		/// </summary>
		IClass UmlClass { get; }

		/// <summary>
		/// The object itself, as it lives in its EcoSpace.
		/// </summary>
		IObjectInstance ObjectInstance { get; }

		/// <summary>
		/// True when the object has been deleted.
		/// </summary>
		bool Deleted { get; }

		/// <summary>
		/// True when Delete may be called.
		/// </summary>
		bool IsDeletable { get; }

		/// <summary>
		/// Why the object may not be deleted, or null.
		/// </summary>
		INonDeletableReason NonDeletableReason { get; }

		/// <summary>
		/// Deletes the object.
		/// </summary>
		void Delete();

		/// <summary>
		/// Makes sure the object's members are loaded.
		/// </summary>
		void EnsureFetched();

		/// <summary>
		/// The object as a list of one object.
		/// </summary>
		IObjectList GetAsList();

		/// <summary>
		/// The object shown as a text, by the class's default string representation.
		/// </summary>
		string DefaultStringRepresentation { get; }

		/// <summary>
		/// The number of objects the element refers to (0 for a null reference, else 1).
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Makes the element refer to no object.
		/// </summary>
		void Clear();
	}
}
