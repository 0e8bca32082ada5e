using System;
using Eco.Handles;
using Eco.Framework;
using Eco.Persistence;
using Eco.Services;
using System.IO;
using System.IO.IsolatedStorage;
using Eco.Support;
using Eco.Interfaces;
using System.Windows;

namespace Eco.Framework
{
	public class EcoSpacePart
	{
		//
		// Lifecycle management
		//
		private EcoSpacePartState m_State = EcoSpacePartState.Inactive;

		/// <summary>
		/// The state of this EcoSpacePart. See EcoSpacePartState.
		/// </summary>
		public EcoSpacePartState State {
			get { return m_State; }
		}

		/// <summary>
		/// Throws an invalid operation exception that says that this object should be active.
		/// </summary>
		private void ActiveError() {
			throw new InvalidOperationException( InterfacesStringRes.sNotActive( FriendlyName() ) );
		}

		/// <summary>
		/// Activates this EcoSpacePart.
		/// </summary>
		public void Activate() {
			// Activating is visible only while DoActivate runs; if DoActivate throws, the state
			// stays Activating and is never reset to Inactive.
			m_State = EcoSpacePartState.Activating;
			DoActivate();
			m_State = EcoSpacePartState.Active;
		}

		/// <summary>
		/// Deactivates this EcoSpacePart.
		/// </summary>
		public void Deactivate() {
			// If DoDeactivate throws, the state stays Deactivating, so a later Deserialize call
			// will be rejected.
			m_State = EcoSpacePartState.Deactivating;
			DoDeactivate();
			m_State = EcoSpacePartState.Inactive;
		}

		/// <summary>
		/// Calls DoDeserialize() if this EcoSpacePart is inactive. If this 
		/// component isn't inactive then this method throws an exception.
		/// </summary>
		public void Deserialize( Stream source ) {
			// Deserializing is allowed only from Inactive, which stops restoring state over a part
			// that is already live.
			if ( State != EcoSpacePartState.Inactive ) throw new InvalidOperationException();
			m_State = EcoSpacePartState.Deserializing;
			// The default DoDeserialize calls DoActivate, so a part that does not override it is
			// still activated before the state becomes Active.
			DoDeserialize( source );
			m_State = EcoSpacePartState.Active;
		}

		/// <summary>
		/// Serializes this EcoSpacePart by calling the virtual DoSerialize() method.
		/// </summary>
		/// <param name="target">The stream where the serialized output should be saved.</param>
		/// <param name="config">The serialization configuration that determines what parts of this 
		/// EcoSpacePart should be serialized.</param>
		public void Serialize( Stream target, EcoSpaceSerializationConfig config ) {
			// No state check is made here, so a part can be serialized in any state; any check
			// belongs to the override.
			DoSerialize( target, config );
		}

		//
		// Framework 
		//

		/// <summary>
		/// Implementation of the lifecycle operation Activate(). Note that this method is class
		/// protected which ensures that components will not be activated by accident.
		/// </summary>
		protected virtual void DoActivate() {
		}

		/// <summary>
		/// Implementation of the lifecycle operation Deactivate(). Note that this method is class
		/// protected which ensures that components will not be deactivated by accident.
		/// </summary>
		protected virtual void DoDeactivate() {
		}

		/// <summary>
		/// Implementation of the lifecycle operation Deserialize( Stream source ). Note that this method is class
		/// protected which ensures that components will not be deserialized by accident.
		/// </summary>
		protected virtual void DoDeserialize( Stream source ) {
			// generally the components are deserialized while the component is 
			// being activated
			this.DoActivate();
		}

		/// <summary>
		/// Implementation of the lifecycle operation Serialize(). Note that this method is class
		/// protected which ensures that components will not be serialized by accident.
		/// </summary>
		protected virtual void DoSerialize( Stream target, EcoSpaceSerializationConfig config ) {
		}

		protected virtual string FriendlyName() {
			string fullName = GetType().Name;
			// Strips a trailing "Impl" for messages, for example "PersistenceServiceImpl" becomes
			// "PersistenceService"; other names are returned unchanged.
			if ( fullName.EndsWith( "Impl" ) ) fullName = fullName.Substring( 0, fullName.Length-4 );
			return fullName;
		}

		protected void EnsureActive() {
			// Deserializing counts as active so that DoDeserialize, and the DoActivate it calls by
			// default, can use members that call EnsureActive.
			if ( m_State != EcoSpacePartState.Active && m_State != EcoSpacePartState.Deserializing ) ActiveError();
		}

		protected void EnsurePropertySet( object property, string propertyName ) {
			// Throws only when the property is null; propertyName is used only for the message
			// text.
			if ( property == null ) throw new InvalidOperationException( InterfacesStringRes.sPropertyNull( propertyName ) );
		}
	}
}
