using System;
using System.ComponentModel;
using System.IO;

using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Handles
{
	/// <summary>
	/// The component that holds the objects of a model and the services that work on them.
	/// Handles and view models reach the objects through it; DefaultEcoSpace is the
	/// implementation, which a generated EcoSpace of a model derives from.
	/// </summary>
	public abstract class EcoSpace : EcoSpaceBase, IEcoServiceProvider
	{
		/// <summary>
		/// The service registered for serviceType, or null.
		/// </summary>
		public abstract object GetEcoService(Type serviceType);

		/// <summary>
		/// The service registered for T, or null.
		/// </summary>
		public abstract T GetEcoService<T>() where T : class;

		/// <summary>
		/// The service registered for T under key, or null.
		/// </summary>
		public abstract T GetEcoService<T>(object key) where T : class;

		/// <summary>
		/// Registers service as the service for T; null removes the one registered.
		/// </summary>
		public abstract void RegisterEcoService<T>(T service) where T : class;

		/// <summary>
		/// Registers service as the service for T under key; null removes the one registered.
		/// </summary>
		public abstract void RegisterEcoService<T>(object key, T service) where T : class;

		/// <summary>
		/// True while the EcoSpace is active: its objects and services can be used only then.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool Active { get; set; }

		/// <summary>
		/// The type system of the EcoSpace's model.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract IEcoTypeSystem TypeSystem { get; }

		/// <summary>
		/// The subscriber is told each time Active changes.
		/// </summary>
		public abstract void SubscribeToActive(ISubscriber subscriber);

		/// <summary>
		/// Writes the EcoSpace's contents, as config selects, to target.
		/// </summary>
		public abstract void Serialize(Stream target, EcoSpaceSerializationConfig config);

		/// <summary>
		/// Reads into an inactive EcoSpace what Serialize wrote, and activates it.
		/// </summary>
		public abstract void Deserialize(Stream source);
	}
}
