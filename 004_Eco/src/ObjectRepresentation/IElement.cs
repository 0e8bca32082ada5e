using System;
using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// A value of the object representation: an object, a member, a list or a constant.
	/// </summary>
	public interface IElement : IElementProvider
	{
		/// <summary>
		/// The services of the EcoSpace that the element belongs to.
		/// </summary>
		IEcoServiceProvider ServiceProvider { get; }

		/// <summary>
		/// The value as a .NET object: the boxed value of a primitive, the object of an object
		/// reference, the values of a tuple or a list.
		/// </summary>
		object AsObject { get; set; }

		/// <summary>
		/// The type of the element.
		/// </summary>
		IClassifier UmlType { get; }

		/// <summary>
		/// What kind of value the element holds.
		/// </summary>
		ContentType ContentType { get; }

		/// <summary>
		/// True when the value may change over time (a variable or a member), so that it is worth
		/// subscribing to.
		/// </summary>
		bool Mutable { get; }

		/// <summary>
		/// True when the value cannot be written through this element.
		/// </summary>
		bool ReadOnly { get; }

		/// <summary>
		/// True when the element is a member of an object or a tuple.
		/// </summary>
		bool IsProperty { get; }

		/// <summary>
		/// A copy of the value, read-only (a constant) or not (a variable).
		/// </summary>
		IElement CloneValue(bool readOnly);

		/// <summary>
		/// The element seen as a collection; a single value gives a one-element collection.
		/// </summary>
		IElementCollection GetAsCollection();

		/// <summary>
		/// True when the element holds the same value as the given element.
		/// </summary>
		bool IsEqual(IElement element);

		/// <summary>
		/// A hash code that agrees with IsEqual.
		/// </summary>
		int GetIsEqualHashCode();

		/// <summary>
		/// Copies the value of the given element into this element.
		/// </summary>
		void Assign(IElement element);

		/// <summary>
		/// Tells the subscriber when the value changes.
		/// </summary>
		void SubscribeToValue(ISubscriber subscriber);

		/// <summary>
		/// Raised when the value changes.
		/// </summary>
		event EventHandler ValueChanged;

		/// <summary>
		/// The value as a T, or default(T) when it is not a T.
		/// </summary>
		T GetValue<T>();

		/// <summary>
		/// Sets the value.
		/// </summary>
		void SetValue<T>(T value);

		/// <summary>
		/// The value as a list of T.
		/// </summary>
		IList<T> GetAsIList<T>();
	}
}
