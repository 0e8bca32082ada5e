using System;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A variable that refers to an object of a class, or to none (it starts with none). Its
	/// object members pass to the object referred to; with none they act as a null reference.
	/// </summary>
	public sealed class ObjectReferenceVariableImpl : IObject, IVariable
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly IClass m_StaticUmlType;
		private IObject m_Object;
		private Publisher m_Publisher;

		/// <summary />
		public ObjectReferenceVariableImpl(IElementImplContext elementImplContext, IClass staticUmlType)
		{
			if (elementImplContext == null) throw new ArgumentNullException("elementImplContext");
			if (staticUmlType == null) throw new ArgumentNullException("staticUmlType");
			m_ElementImplContext = elementImplContext;
			m_StaticUmlType = staticUmlType;
		}

		/// <summary>
		/// The object referred to, or null.
		/// </summary>
		private IObject Referred
		{
			get
			{
				AutoSubscribe();
				return m_Object;
			}
		}

		private IObject EnsuredReferred
		{
			get
			{
				IObject obj = Referred;
				if (obj == null)
					throw new InvalidOperationException(InterfacesStringRes.sObjectRefIsNull);
				return obj;
			}
		}

		/// <summary>
		/// Refers to the object of value (an IObject, an IEcoObject or an element holding one), or
		/// to none for null; the object must be of the static type or a subtype.
		/// </summary>
		private void SetObject(object value)
		{
			IElement element = value as IElement;
			if (element != null && !(element is IObject))
				value = element.AsObject;
			if (value is IEcoObject)
				value = ((IEcoObject)value).AsIObject();
			IObject obj = value as IObject;
			if (value != null && obj == null)
				throw new ArgumentTypeException(value.GetType(), m_StaticUmlType.ObjectType);
			if (obj != null && obj.AsObject == null)
				obj = null;
			if (obj != null && !obj.UmlType.ConformsTo(m_StaticUmlType))
				throw new ArgumentException(InterfacesStringRes.sDoesNotConform(obj.UmlType.Name, m_StaticUmlType.Name), "value");
			if (obj != null && m_Object != null && obj.IsEqual(m_Object))
				return;
			if (obj == m_Object)
				return;
			m_Object = obj;
			if (m_Publisher != null)
				m_Publisher.Send(this, new ElementChangedEventArgs(this));
		}

		#region IVariable Members

		/// <summary />
		public IClassifier StaticUmlType
		{
			get { return m_StaticUmlType; }
		}

		#endregion

		#region IElement Members

		/// <summary>
		/// The object's own value (its IEcoObject, where it has one), or null.
		/// </summary>
		public object AsObject
		{
			get { return Referred == null ? null : m_Object.AsObject; }
			set { SetObject(value); }
		}

		/// <summary>
		/// The class of the object referred to, or the static type when none.
		/// </summary>
		public IClassifier UmlType
		{
			get { return Referred == null ? m_StaticUmlType : m_Object.UmlType; }
		}

		/// <summary />
		public ContentType ContentType
		{
			get { return ContentType.Object; }
		}

		/// <summary />
		public bool Mutable
		{
			get { return true; }
		}

		/// <summary />
		public bool ReadOnly
		{
			get { return false; }
		}

		/// <summary />
		public bool IsProperty
		{
			get { return false; }
		}

		/// <summary>
		/// Read-only: the object referred to now (or the null reference); otherwise a new variable
		/// referring to it.
		/// </summary>
		public IElement CloneValue(bool readOnly)
		{
			IObject obj = Referred;
			if (readOnly)
				return obj != null ? (IElement)obj : new NullObjectImpl(m_ElementImplContext, m_StaticUmlType);
			ObjectReferenceVariableImpl result = new ObjectReferenceVariableImpl(m_ElementImplContext, m_StaticUmlType);
			result.m_Object = obj;
			return result;
		}

		/// <summary>
		/// The object referred to alone, or an empty collection.
		/// </summary>
		public IElementCollection GetAsCollection()
		{
			return new ElementCollectionConstantImpl(m_ElementImplContext, m_StaticUmlType.CollectionType, Referred);
		}

		/// <summary>
		/// Equal to a reference to the same object, or, referring to none, to a reference to none.
		/// </summary>
		public bool IsEqual(IElement element)
		{
			IObject obj = Referred;
			if (element == null)
				return false;
			if (obj == null)
				return element is IObject && element.AsObject == null;
			return obj.IsEqual(element);
		}

		/// <summary />
		public int GetIsEqualHashCode()
		{
			IObject obj = Referred;
			return obj == null ? 0 : obj.GetIsEqualHashCode();
		}

		/// <summary />
		public void Assign(IElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			SetObject(element);
		}

		/// <summary />
		public void SubscribeToValue(ISubscriber subscriber)
		{
			if (m_Publisher == null)
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription(subscriber);
		}

		/// <summary />
		public event EventHandler ValueChanged
		{
			add
			{
				if (m_Publisher == null)
					m_Publisher = new Publisher();
				m_Publisher.Event += value;
			}
			remove
			{
				if (m_Publisher != null)
					m_Publisher.Event -= value;
			}
		}

		/// <summary />
		public T GetValue<T>()
		{
			object value = AsObject;
			if (value is T)
				return (T)value;
			return default(T);
		}

		/// <summary />
		public void SetValue<T>(T value)
		{
			SetObject(value);
		}

		/// <summary>
		/// The object alone (as T: its IObject or its value), or an empty list.
		/// </summary>
		public IList<T> GetAsIList<T>()
		{
			IObject obj = Referred;
			List<T> result = new List<T>();
			if (obj != null)
			{
				if (obj is T)
					result.Add((T)obj);
				else
					result.Add((T)obj.AsObject);
			}
			return result.AsReadOnly();
		}

		/// <summary />
		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ElementImplContext.ServiceProvider; }
		}

		IElement IElementProvider.Element
		{
			get { return this; }
		}

		#endregion

		#region IObject Members

		/// <summary />
		public IPropertyCollection Properties
		{
			get { return EnsuredReferred.Properties; }
		}

		/// <summary />
		public IClass UmlClass
		{
			get { return Referred == null ? m_StaticUmlType : m_Object.UmlClass; }
		}

		/// <summary>
		/// The object referred to, or null.
		/// </summary>
		/// <summary>
		/// The object referred to, or null.
		/// </summary>
		public IObjectInstance AsIObject()
		{
			return ObjectInstance;
		}

		public IObjectInstance ObjectInstance
		{
			get { return Referred == null ? null : m_Object.ObjectInstance; }
		}

		/// <summary />
		public bool Deleted
		{
			get { return Referred != null && m_Object.Deleted; }
		}

		/// <summary />
		public bool IsDeletable
		{
			get { return Referred != null && m_Object.IsDeletable; }
		}

		/// <summary />
		public INonDeletableReason NonDeletableReason
		{
			get { return Referred == null ? null : m_Object.NonDeletableReason; }
		}

		/// <summary />
		public void Delete()
		{
			EnsuredReferred.Delete();
		}

		/// <summary />
		public void EnsureFetched()
		{
			if (Referred != null)
				m_Object.EnsureFetched();
		}

		/// <summary />
		public IObjectList GetAsList()
		{
			return new ObjectCollectionImpl(m_ElementImplContext, m_StaticUmlType.CollectionType, Referred);
		}

		/// <summary />
		public string DefaultStringRepresentation
		{
			get { return Referred == null ? string.Empty : m_Object.DefaultStringRepresentation; }
		}

		/// <summary />
		public int Count
		{
			get { return Referred == null ? 0 : 1; }
		}

		/// <summary>
		/// Refers to no object.
		/// </summary>
		public void Clear()
		{
			SetObject(null);
		}

		#endregion

		#region Auto subscribe

		private void AutoSubscribe()
		{
			ISubscriber currentAutoSubscriber = m_ElementImplContext.CurrentAutoSubscriber;
			if (currentAutoSubscriber != null)
				SubscribeToValue(currentAutoSubscriber);
		}

		#endregion
	}
}
