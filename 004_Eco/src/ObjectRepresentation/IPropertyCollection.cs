using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// The members of an object or a tuple.
	/// </summary>
	public interface IPropertyCollection
	{
		/// <summary>
		/// The number of members.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// The member at index in the type's AllStructuralFeatures.
		/// </summary>
		IProperty this[int index] { get; }

		/// <summary>
		/// The member of the feature.
		/// </summary>
		IProperty this[IStructuralFeature feature] { get; }

		/// <summary>
		/// The member of the name.
		/// </summary>
		IProperty this[string name] { get; }

		/// <summary>
		/// The member of the loopback index of the generated code.
		/// </summary>
		IProperty GetByLoopbackIndex(int loopbackIndex);

		/// <summary>
		/// Tells the subscriber when any member changes.
		/// </summary>
		void SubscribeToPropertyChanged(ISubscriber subscriber);
	}
}
