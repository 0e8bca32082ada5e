using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// An ordered list of elements that is itself an element: the value of an OCL collection.
	/// Elements are kept as given when they are objects or do not change (constants), and as
	/// read-only copies otherwise, so a list does not change with a variable added to it. An
	/// element of another simple type than the element type is converted when its type converts
	/// to it. Equality is element by element, in order.
	/// </summary>
	public abstract class ElementCollectionImpl : IElementCollection, ICollectionContentImplProvider<IElement>
	{
		#region vars

		private readonly IElementImplContext m_ElementImplContext;
		private readonly ICollectionType m_UmlCollectionType;
		private ElementCollectionContentImpl<IElement> m_Content;
		private Publisher m_Publisher;

		#endregion

		#region constructors

		/// <summary>
		/// initialValue gives the elements: null for none, an element collection for its elements,
		/// another element for itself alone, or an enumeration (not a string) of elements, objects
		/// or values.
		/// </summary>
		protected ElementCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue)
		{
			if (elementImplContext == null) throw new ArgumentNullException("elementImplContext");
			if (umlCollectionType == null) throw new ArgumentNullException("umlCollectionType");
			m_ElementImplContext = elementImplContext;
			m_UmlCollectionType = umlCollectionType;
			m_Content = new ElementCollectionContentImpl<IElement>();
			foreach (object item in ItemsOf(initialValue))
				m_Content.Insert(m_Content.Count, ToElement(item));
		}

		/// <summary>
		/// Holds content shared with another collection; null content (a call with a null initial
		/// value binds here) is no elements.
		/// </summary>
		internal ElementCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, ElementCollectionContentImpl<IElement> content)
		{
			if (elementImplContext == null) throw new ArgumentNullException("elementImplContext");
			if (umlCollectionType == null) throw new ArgumentNullException("umlCollectionType");
			m_ElementImplContext = elementImplContext;
			m_UmlCollectionType = umlCollectionType;
			m_Content = content ?? new ElementCollectionContentImpl<IElement>();
		}

		private static IEnumerable ItemsOf(object initialValue)
		{
			if (initialValue == null)
				return new object[0];
			if (initialValue is IElementCollection)
				return (IElementCollection)initialValue;
			if (initialValue is IElement || initialValue is string || !(initialValue is IEnumerable))
				return new object[] { initialValue };
			return (IEnumerable)initialValue;
		}

		#endregion

		#region content

		/// <summary />
		protected IElementImplContext ElementImplContext
		{
			get { return m_ElementImplContext; }
		}

		/// <summary>
		/// The element type, or null for a collection that takes any element.
		/// </summary>
		protected IClassifier ElementType
		{
			get { return m_UmlCollectionType.ElementType; }
		}

		ElementCollectionContentImpl<IElement> ICollectionContentImplProvider<IElement>.GetContent()
		{
			if (m_Content.Shared)
				m_Content = m_Content.Copy();
			return m_Content;
		}

		ElementCollectionContentImpl<IElement> ICollectionContentImplProvider<IElement>.ShareContent()
		{
			return m_Content.Share();
		}

		/// <summary>
		/// The content to write to: shared content is copied first.
		/// </summary>
		private ElementCollectionContentImpl<IElement> WritableContent
		{
			get { return ((ICollectionContentImplProvider<IElement>)this).GetContent(); }
		}

		/// <summary>
		/// The element to store for item: an element of a conforming type as it is (or a read-only
		/// copy when it may change and is not an object), an element of a simple type converted to
		/// the element type, an object's IObject, and a value made a constant of the element type.
		/// </summary>
		protected IElement ToElement(object item)
		{
			if (item is IEcoObject)
				item = ((IEcoObject)item).AsIObject();
			IElement element = item as IElement;
			if (element == null)
			{
				if (ElementType == null)
					return m_ElementImplContext.VariableFactoryService.CreateConstant(item);
				return m_ElementImplContext.VariableFactoryService.CreateConstant(ElementType, item);
			}
			if (ElementType != null && !element.UmlType.ConformsTo(ElementType))
			{
				if (element.UmlType is IDataType && ElementType is IDataType)
					return m_ElementImplContext.VariableFactoryService.CreateConstant(ElementType,
						element.UmlType.ConvertAsObject(element.AsObject, ElementType));
				throw new ArgumentException(InterfacesStringRes.sDoesNotConform(element.UmlType.Name, ElementType.Name));
			}
			if (element.Mutable && !(element is IObject))
				return element.CloneValue(true);
			return element;
		}

		#endregion

		#region internal changes

		/// <summary>
		/// Inserts element at index without checking ReadOnly.
		/// </summary>
		protected virtual void InternalInsert(int index, IElement element, bool sendValueChanged)
		{
			WritableContent.Insert(index, ToElement(element));
			if (sendValueChanged)
				OnValueChanged();
		}

		/// <summary>
		/// Adds element at the end without checking ReadOnly.
		/// </summary>
		protected void InternalAdd(IElement element, bool sendValueChanged)
		{
			InternalInsert(m_Content.Count, element, sendValueChanged);
		}

		/// <summary>
		/// Removes the element at index without checking ReadOnly.
		/// </summary>
		public virtual void InternalRemoveAt(int index, bool sendValueChanged)
		{
			WritableContent.RemoveAt(index);
			if (sendValueChanged)
				OnValueChanged();
		}

		/// <summary>
		/// Removes the first element equal to element, if any, without checking ReadOnly. It takes
		/// the element out of the content itself, not through the virtual InternalRemoveAt, which a
		/// list may give another meaning (an extent deletes the object).
		/// </summary>
		protected void InternalRemove(IElement element, bool sendValueChanged)
		{
			int index = m_Content.IndexOf(element);
			if (index < 0)
				return;
			WritableContent.RemoveAt(index);
			if (sendValueChanged)
				OnValueChanged();
		}

		/// <summary>
		/// Removes all elements without checking ReadOnly.
		/// </summary>
		protected void InternalClear(bool sendValueChanged)
		{
			if (m_Content.Count == 0)
				return;
			WritableContent.Clear();
			if (sendValueChanged)
				OnValueChanged();
		}

		private void EnsureWritable()
		{
			if (ReadOnly)
				throw new NotSupportedException(InterfacesStringRes.sElementIsReadOnly);
		}

		#endregion

		#region IElementCollection Members

		/// <summary />
		public IElement this[int index]
		{
			get
			{
				AutoSubscribe();
				return m_Content[index];
			}
			set
			{
				EnsureWritable();
				WritableContent[index] = ToElement(value);
				OnValueChanged();
			}
		}

		/// <summary />
		public ICollectionType UmlCollectionType
		{
			get { return m_UmlCollectionType; }
		}

		/// <summary />
		public void Add(IElement value)
		{
			EnsureWritable();
			InternalAdd(value, true);
		}

		/// <summary />
		public void Insert(int index, IElement value)
		{
			EnsureWritable();
			InternalInsert(index, value, true);
		}

		/// <summary />
		public void Remove(IElement value)
		{
			EnsureWritable();
			InternalRemove(value, true);
		}

		/// <summary />
		public void RemoveAt(int index)
		{
			EnsureWritable();
			InternalRemoveAt(index, true);
		}

		/// <summary />
		public void Clear()
		{
			EnsureWritable();
			InternalClear(true);
		}

		/// <summary />
		public bool Contains(IElement value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary />
		public int IndexOf(IElement value)
		{
			AutoSubscribe();
			return m_Content.IndexOf(value);
		}

		/// <summary>
		/// The elements are all in memory, so there is nothing to load.
		/// </summary>
		public void EnsureRange(int fromIndex, int toIndex)
		{
		}

		#endregion

		#region ICollection Members

		/// <summary />
		public void CopyTo(Array array, int index)
		{
			AutoSubscribe();
			m_Content.ToArray().CopyTo(array, index);
		}

		/// <summary />
		public int Count
		{
			get
			{
				AutoSubscribe();
				return m_Content.Count;
			}
		}

		/// <summary />
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary />
		public object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// Enumerates a snapshot, so the collection may change while it is enumerated.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			AutoSubscribe();
			return m_Content.ToArray().GetEnumerator();
		}

		#endregion

		#region IElement Members

		/// <summary />
		public abstract bool ReadOnly { get; }

		/// <summary>
		/// A collection that can be written may change; a read-only one does not.
		/// </summary>
		public virtual bool Mutable
		{
			get { return !ReadOnly; }
		}

		/// <summary />
		public IClassifier UmlType
		{
			get { return m_UmlCollectionType; }
		}

		/// <summary />
		public ContentType ContentType
		{
			get { return ContentType.CollectionElement; }
		}

		/// <summary />
		public bool IsProperty
		{
			get { return false; }
		}

		/// <summary>
		/// The values of the elements in a list: a List of the element type's .NET type when every
		/// value is one, else a List of object. Setting it replaces the elements by those of the
		/// enumeration given.
		/// </summary>
		public object AsObject
		{
			get
			{
				AutoSubscribe();
				IElement[] elements = m_Content.ToArray();
				object[] values = new object[elements.Length];
				for (int i = 0; i < elements.Length; i++)
					values[i] = elements[i] == null ? null : elements[i].AsObject;
				Type itemType = ElementType == null ? null : ElementType.ObjectType;
				if (itemType != null)
				{
					bool fits = true;
					foreach (object value in values)
					{
						if (value == null ? itemType.IsValueType && Nullable.GetUnderlyingType(itemType) == null : !itemType.IsInstanceOfType(value))
						{
							fits = false;
							break;
						}
					}
					if (fits)
					{
						IList typed = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
						foreach (object value in values)
							typed.Add(value);
						return typed;
					}
				}
				return new List<object>(values);
			}
			set
			{
				EnsureWritable();
				ElementCollectionContentImpl<IElement> content = new ElementCollectionContentImpl<IElement>();
				foreach (object item in ItemsOf(value))
					content.Insert(content.Count, ToElement(item));
				m_Content = content;
				OnValueChanged();
			}
		}

		/// <summary>
		/// A read-only clone shares the elements until either side changes; a writable one copies
		/// them.
		/// </summary>
		public virtual IElement CloneValue(bool readOnly)
		{
			AutoSubscribe();
			if (readOnly)
			{
				if (ReadOnly && !Mutable)
					return this;
				return new ElementCollectionConstantImpl(m_ElementImplContext, m_UmlCollectionType, m_Content.Share());
			}
			return new ElementCollectionVariableImpl(m_ElementImplContext, m_UmlCollectionType, m_Content.Share());
		}

		/// <summary />
		public IElementCollection GetAsCollection()
		{
			return this;
		}

		/// <summary>
		/// Equal to a collection with as many elements, each equal to the element at its index.
		/// </summary>
		public bool IsEqual(IElement element)
		{
			AutoSubscribe();
			if (element == null)
				return false;
			if (element == this)
				return true;
			IElementCollection other = element as IElementCollection;
			if (other == null)
				return false;
			IElement[] elements = m_Content.ToArray();
			if (other.Count != elements.Length)
				return false;
			for (int i = 0; i < elements.Length; i++)
			{
				IElement otherElement = other[i];
				if (elements[i] == null ? otherElement != null : !elements[i].IsEqual(otherElement))
					return false;
			}
			return true;
		}

		/// <summary />
		public int GetIsEqualHashCode()
		{
			AutoSubscribe();
			int result = 17;
			foreach (IElement element in m_Content.ToArray())
				result = result * 31 + (element == null ? 0 : element.GetIsEqualHashCode());
			return result;
		}

		/// <summary>
		/// Replaces the elements by those of element seen as a collection.
		/// </summary>
		public void Assign(IElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			EnsureWritable();
			ElementCollectionContentImpl<IElement> content = new ElementCollectionContentImpl<IElement>();
			foreach (IElement item in element.GetAsCollection())
				content.Insert(content.Count, ToElement(item));
			m_Content = content;
			OnValueChanged();
		}

		/// <summary>
		/// A collection that cannot change keeps no subscribers.
		/// </summary>
		public void SubscribeToValue(ISubscriber subscriber)
		{
			if (!Mutable)
				return;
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

		/// <summary>
		/// Tells the subscribers and the ValueChanged handlers.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			if (m_Publisher != null)
				m_Publisher.Send(this, new ElementChangedEventArgs(this));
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
			AsObject = value;
		}

		/// <summary>
		/// The elements as T when they are T (such as IElement or IObject), else their values as T;
		/// a value that is not a T throws InvalidCastException.
		/// </summary>
		public IList<T> GetAsIList<T>()
		{
			AutoSubscribe();
			List<T> result = new List<T>();
			foreach (IElement element in m_Content.ToArray())
			{
				if (element is T)
					result.Add((T)(object)element);
				else
					result.Add((T)(element == null ? null : element.AsObject));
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

		#region Auto subscribe

		private void AutoSubscribe()
		{
			if (!Mutable)
				return;
			ISubscriber currentAutoSubscriber = m_ElementImplContext.CurrentAutoSubscriber;
			if (currentAutoSubscriber != null)
				SubscribeToValue(currentAutoSubscriber);
		}

		#endregion
	}
}
