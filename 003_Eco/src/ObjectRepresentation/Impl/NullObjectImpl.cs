using System;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A reference, of a class, to no object: the value of nil and of an empty single link. It is
	/// read-only and never changes. It equals any object reference to no object.
	/// </summary>
	public sealed class NullObjectImpl : IObjectInstance
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly IClassifier m_UmlType;

		/// <summary />
		public NullObjectImpl(IElementImplContext elementImplContext, IClassifier umlType)
		{
			if (elementImplContext == null) throw new ArgumentNullException("elementImplContext");
			if (umlType == null) throw new ArgumentNullException("umlType");
			m_ElementImplContext = elementImplContext;
			m_UmlType = umlType;
		}

		#region IElement Members

		/// <summary>
		/// Always null; it cannot be set.
		/// </summary>
		public object AsObject
		{
			get { return null; }
			set { throw new NotSupportedException(InterfacesStringRes.sElementIsReadOnly); }
		}

		/// <summary />
		public IClassifier UmlType
		{
			get { return m_UmlType; }
		}

		/// <summary />
		public ContentType ContentType
		{
			get { return ContentType.Object; }
		}

		/// <summary />
		public bool Mutable
		{
			get { return false; }
		}

		/// <summary />
		public bool ReadOnly
		{
			get { return true; }
		}

		/// <summary />
		public bool IsProperty
		{
			get { return false; }
		}

		/// <summary>
		/// The null reference does not change, so it is its own clone.
		/// </summary>
		public IElement CloneValue(bool readOnly)
		{
			return this;
		}

		/// <summary>
		/// An empty collection.
		/// </summary>
		public IElementCollection GetAsCollection()
		{
			return new ElementCollectionConstantImpl(m_ElementImplContext, m_UmlType.CollectionType, null);
		}

		/// <summary>
		/// Equal to an object reference that refers to no object.
		/// </summary>
		public bool IsEqual(IElement element)
		{
			return element is IObject && element.AsObject == null;
		}

		/// <summary />
		public int GetIsEqualHashCode()
		{
			return 0;
		}

		/// <summary />
		public void Assign(IElement element)
		{
			throw new NotSupportedException(InterfacesStringRes.sElementIsReadOnly);
		}

		/// <summary>
		/// Nothing to tell: the value never changes.
		/// </summary>
		public void SubscribeToValue(ISubscriber subscriber)
		{
		}

		/// <summary>
		/// Never raised: the value never changes.
		/// </summary>
		event EventHandler IElement.ValueChanged
		{
			add { }
			remove { }
		}

		/// <summary />
		public T GetValue<T>()
		{
			return default(T);
		}

		/// <summary />
		public void SetValue<T>(T value)
		{
			throw new NotSupportedException(InterfacesStringRes.sElementIsReadOnly);
		}

		/// <summary>
		/// An empty list.
		/// </summary>
		public IList<T> GetAsIList<T>()
		{
			return new List<T>().AsReadOnly();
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

		/// <summary>
		/// A reference to no object has no members.
		/// </summary>
		public IPropertyCollection Properties
		{
			get { throw new InvalidOperationException(InterfacesStringRes.sObjectRefIsNull); }
		}

		/// <summary />
		public IClass UmlClass
		{
			get { return m_UmlType as IClass; }
		}

		/// <summary>
		/// There is no object.
		/// </summary>
		/// <summary>
		/// The null reference itself, which tells by IsNullInstance that it is no object.
		/// </summary>
		public IObjectInstance AsIObject()
		{
			return this;
		}

		public IObjectInstance ObjectInstance
		{
			get { return null; }
		}

		/// <summary />
		public bool Deleted
		{
			get { return false; }
		}

		/// <summary />
		public bool IsDeletable
		{
			get { return false; }
		}

		/// <summary />
		public INonDeletableReason NonDeletableReason
		{
			get { return null; }
		}

		/// <summary />
		public void Delete()
		{
			throw new InvalidOperationException(InterfacesStringRes.sObjectRefIsNull);
		}

		/// <summary>
		/// Nothing to fetch.
		/// </summary>
		public void EnsureFetched()
		{
		}

		/// <summary>
		/// An empty list.
		/// </summary>
		public IObjectList GetAsList()
		{
			return new ObjectCollectionImpl(m_ElementImplContext, m_UmlType.CollectionType, null);
		}

		/// <summary />
		public string DefaultStringRepresentation
		{
			get { return string.Empty; }
		}

		/// <summary />
		public int Count
		{
			get { return 0; }
		}

		/// <summary>
		/// Already refers to no object.
		/// </summary>
		public void Clear()
		{
		}

		#endregion

		#region IObjectInstance Members

		/// <summary>
		/// No object has no state machine.
		/// </summary>
		/// <summary>
		/// Always true: this is the reference to no object.
		/// </summary>
		public bool IsNullInstance
		{
			get { return true; }
		}

		public IObjectStateMachine StateMachine
		{
			get { return null; }
		}

		/// <summary>
		/// A method can not be called on no object.
		/// </summary>
		public object Invoke(IMethod method, IElement[] arguments)
		{
			throw new NullReferenceException(InterfacesStringRes.sObjectRefIsNull);
		}

		/// <summary>
		/// A method can not be called on no object.
		/// </summary>
		public object InvokeQuery(IMethod method, IElement[] arguments, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			throw new NullReferenceException(InterfacesStringRes.sObjectRefIsNull);
		}

		#endregion
	}
}
