/*
 * Base implementation of one typed primitive value, serving it through the IElement, IVariable and
 * IElementProvider members. It stores a single object, checks it against the data type's
 * ObjectType, and tracks whether it was ever set. Subclasses decide ReadOnly and can override
 * SubscribeToValue and OnValueChanged, which do nothing here, so only overriding subclasses
 * publish changes. Reads of a mutable value first subscribe the context's current auto-subscriber,
 * if there is one, to this value.
 */
using System;
using Eco.UmlRt;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public abstract class PrimitiveImpl : IPrimitive
	{
		#region vars

		private readonly IDataType m_UmlDataType;
		private readonly IElementImplContext m_ElementImplContext;

		/// <summary>
		/// A sentinel distinct from null that marks a value never set; AsObject throws on read
		/// while it is in place.
		/// </summary>
		private static readonly object c_Unassigned = new object();
		private object m_AsObject = c_Unassigned;

		#endregion

		#region constructor

		/// <summary />
		protected PrimitiveImpl(IElementImplContext elementImplContext, IDataType umlDataType, object value)
		{
			if (umlDataType == null) throw new ArgumentNullException("umlDataType");
			m_ElementImplContext = elementImplContext;
			m_UmlDataType = umlDataType;
			// The constructor calls SetValue directly rather than the AsObject setter, so
			// read-only subclasses still receive their initial value; passing UnAssigned keeps the
			// sentinel.
			if (value!=UnAssigned)
				SetValue(value);
		}

		#endregion

		#region IElement Members

		/// <summary />
		public ContentType ContentType
		{
			get { return ContentType.Value; }
		}

		/// <summary />
		public IElementCollection GetAsCollection()
		{
			return new Impl.ElementCollectionConstantImpl(ElementImplContext, UmlType.CollectionType, new object[] { AsObject });
		}

		/// <summary />
		public virtual IElement CloneValue(bool readOnly)
		{
			AutoSubscribe();
			if (readOnly)
			{
				// An element that is already read-only can be returned as is, because its value
				// cannot change.
				if (this.ReadOnly)
					return this;
				else
					return new PrimitiveConstantImpl(ElementImplContext, this.UmlDataType, this.AsObject);
			}
			return new PrimitiveVariableImpl(ElementImplContext, this.UmlDataType, this.AsObject);
		}

		/// <summary />
		public bool Mutable
		{
			get { return !ReadOnly; }
		}

		///<summary />
		public abstract bool ReadOnly { get; }

		/// <summary />
		public bool IsProperty
		{
			get { return false; }
		}

		/// <summary />
		public virtual bool IsEqual(IElement element)
		{
			AutoSubscribe();
			if (element == null)
				return false;
			// A null value equals only a null value; otherwise the stored object's Equals decides,
			// so a boxed 1 and a boxed 1L compare unequal.
			if (this.AsObject == null)
				return element.AsObject == null;
			else
				return this.AsObject.Equals(element.AsObject);
		}

		int IElement.GetIsEqualHashCode()
		{
			AutoSubscribe();
			if (m_AsObject == null)
				return 0;
			else
				return m_AsObject.GetHashCode();
		}

		/// <summary />
		public IClassifier UmlType
		{
			get { return m_UmlDataType; }
		}

		/// <summary /> 
		public void Assign(IElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			// The source's type converts its value into this element's type, and the result then
			// goes through the setter, so the read-only and type checks still apply.
			this.AsObject = element.UmlType.ConvertAsObject(element.AsObject, this.UmlType);
		}

		#region ValueChanged

		private void SetValue(object value)
		{
			object oldValue = m_AsObject;
			if (value == null)
			{
				m_AsObject = null;
			}
			else
			{
				// A value that is not an instance of the data type's ObjectType is rejected,
				// unless value.Equals(null) returns true.
				if (((IClassifier)m_UmlDataType).ObjectType.IsInstanceOfType(value) == false)
					if (value.Equals(null) == false)
						throw new ArgumentTypeException(value.GetType(), ((IClassifier)UmlDataType).ObjectType);
				// Assigning an equal value keeps the existing reference, so the reference test
				// below sees no change and raises nothing.
				if (!(value.Equals(m_AsObject)))
					m_AsObject = value;
			}
			// The test compares references against the previous stored object, so OnValueChanged
			// fires once per real change, including the first move away from the sentinel or a
			// move to null.
			if (m_AsObject != oldValue)
				OnValueChanged();
		}

		/// <summary />
		public virtual void SubscribeToValue(ISubscriber subscriber)
		{
		}

		/// <summary />
		protected static object UnAssigned
		{
			get { return c_Unassigned; }
		}

		/// <summary>
		/// The accessors are empty, so handlers added here are dropped and base instances never
		/// raise ValueChanged; PrimitiveVariableImpl reimplements this event.
		/// </summary>
		event System.EventHandler IElement.ValueChanged
		{
			add { }
			remove { }
		}

		/// <summary />
		protected virtual void OnValueChanged()
		{
		}

		#endregion

		#endregion

		#region IVariable Members

		/// <summary />
		public object AsObject
		{
			get
			{
				AutoSubscribe();
				// A read before any assignment throws instead of exposing the sentinel object.
				if (m_AsObject == c_Unassigned)
					throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sReadBeforeSet);
				return m_AsObject;
			}
			set
			{
				if (ReadOnly)
					throw new System.NotSupportedException(Eco.Interfaces.InterfacesStringRes.sElementIsReadOnly);
				SetValue(value);
			}
		}

		T IElement.GetValue<T>()
		{
			AutoSubscribe();
			object value = this.AsObject;
			// A stored value of another type, or null, gives default(T) instead of throwing.
			if (value is T)
				return (T)value;
			else
				return default(T);
		}

		void IElement.SetValue<T>(T value)
		{
			this.AsObject = value;
		}

		System.Collections.Generic.IList<T> IElement.GetAsIList<T>()
		{
			AutoSubscribe();
			// The cast throws if the stored value is not a T; the result is a one-item read-only
			// list.
			return new System.Collections.Generic.List<T>(1) { (T)this.AsObject }.AsReadOnly();
		}

		#endregion

		#region IElementProvider Members

		/// <summary />
		public IDataType UmlDataType
		{
			get { return m_UmlDataType; }
		}

		IElement IElementProvider.Element
		{
			get { return this; }
		}

		/// <summary />
		public IEcoServiceProvider ServiceProvider
		{
			get { return ElementImplContext.ServiceProvider; }
		}

		#endregion

		#region IElement Members

		/// <summary />
		public IElementImplContext ElementImplContext
		{
			get
			{
				// The constructor accepts a null context; only members that go through this
				// property throw.
				if (m_ElementImplContext == null)
					throw new InvalidOperationException("Can't be once on Litteral");
				return m_ElementImplContext;
			}
		}

		#endregion

		#region Auto subscribe

		void AutoSubscribe()
		{
			// Read-only values never change, so no subscription is registered for them.
			if (Mutable == false)
				return;
			ISubscriber currentAutoSubscriber = m_ElementImplContext.CurrentAutoSubscriber;
			if (currentAutoSubscriber != null)
				this.SubscribeToValue(currentAutoSubscriber);
		}

		#endregion
	}
}
