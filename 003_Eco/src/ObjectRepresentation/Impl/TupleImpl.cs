/*
 * Holds a tuple value as one IElement per structural feature of its tuple type, in
 * AllStructuralFeatures order. CreateTupleImpl reads the parts by name from any .NET object
 * through reflection. The constructor checks each value against its feature type and wraps it as
 * an element. The indexers build a new TuplePartImpl adapter on every access. Equality and hashing
 * are computed over the parts, change events from the parts are forwarded to the tuple's own
 * handlers, ReadOnly comes from the constructor flag, and Mutable is always false.
 */
using System;
using Eco.UmlRt;
using System.Reflection;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public class TupleImpl : ITuple, IPropertyCollection
	{
		#region vars
		private readonly IElementImplContext m_ElementImplContext;
		private readonly ITupleType m_UmlTupleType;
		private readonly bool m_IsReadOnly;
		private readonly IElement[] m_Parts;
		#endregion

		#region constructors

		/// <summary />
		internal IElementImplContext ElementImplContext
		{
			get { return m_ElementImplContext; }
		}

		/// <summary />
		public static TupleImpl CreateTupleImpl(IElementImplContext elementImplContext, ITupleType umlTupleType, object obj, bool isReadOnly)
		{
			// There is one slot per feature; a null obj, or a feature with no public property or
			// field of that name, leaves its slot null.
			object[] values = new object[umlTupleType.AllStructuralFeatures.Count];
			for (int ix = 0; ix <= umlTupleType.AllStructuralFeatures.Count - 1; ix++)
			{
				IStructuralFeature feature = umlTupleType.AllStructuralFeatures[ix];

				object value = null;

				//Get value from impl
				if (obj != null)
				{
					// Properties are looked up before fields, by the feature's exact name.
					PropertyInfo pi = obj.GetType().GetProperty(feature.Name);
					if (pi != null)
					{
						value = pi.GetValue(obj, new object[] { });
					} 
					else
					{
						FieldInfo fi = obj.GetType().GetField(feature.Name);
						if (fi != null)
							value = fi.GetValue(obj);
					}
				}
				
				//If impl value is array, provide to storage as bt array
				if (feature.Type_.ObjectType != null && feature.Type_.ObjectType.IsArray && value != null && value is System.Collections.IEnumerable)
				{
					// Any enumerable value for an array-typed feature is copied into a new array
					// of that feature's element type, e.g. a List<int> of 3 items becomes an
					// int[3]; Array.SetValue throws if an item does not fit the element type.
					System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
					foreach (object o in (value as System.Collections.IEnumerable)) list.Add(o);
					System.Array newArray = System.Array.CreateInstance(feature.Type_.ObjectType.GetElementType(), list.Count);
					for (int j = 0; j <= list.Count - 1; j++) newArray.SetValue(list[j], j);
					value = newArray;
				}

				values[ix] = value;
			}

			// clone is false, so any IElement values read off obj are used as they are rather than
			// cloned.
			return new TupleImpl(elementImplContext, umlTupleType, values, false, isReadOnly);
		}

		/// <summary />
		public TupleImpl(IElementImplContext elementImplContext, ITupleType umlTupleType, object[] values, bool clone, bool isReadOnly)
		{
			this.m_ElementImplContext = elementImplContext;
			this.m_UmlTupleType = umlTupleType;
			this.m_IsReadOnly = isReadOnly;

			int count = umlTupleType.AllStructuralFeatures.Count;
			// A null values array is allowed and means uninitialised parts; a non-null array must
			// hold exactly one entry per feature.
			if((values!=null) && (values.Length != count))
				throw new ArgumentException("number of values doesn't match the number of tuple parts");
			for (int ix = 0; ix < count; ix++)
			{
				// This first pass validates every non-null value before any part is built, so a
				// bad value throws before m_Parts exists.
				if (values != null && values[ix] != null)
				{
					IElement element = values[ix] as IElement;
					// An IEcoObject that is not itself an IElement is checked through the object
					// instance returned by AsIObject().
					if(element==null && values[ix] is IEcoObject)
						element =(values[ix] as IEcoObject).AsIObject();
					
					if (element != null)
					{
						if (element.UmlType.ConformsTo(umlTupleType.AllStructuralFeatures[ix].Type_) == false)
							throw new ArgumentException(string.Format("Value {0}, type {1} doesn't conform to {2}",
								ix, element.UmlType.Name, umlTupleType.AllStructuralFeatures[ix].Type_.Name));
					} else if (values[ix].GetType() != umlTupleType.AllStructuralFeatures[ix].Type_.ObjectType)
					{
						// A plain value must have exactly the feature's ObjectType; a subclass, or
						// an int for a long feature, is rejected.
						throw new ArgumentException(string.Format("value {0}, type {1} doesn't conform to {2}",
							ix, values[ix].GetType().Name, umlTupleType.AllStructuralFeatures[ix].Type_.Name));
					}
				}
			}
			//Create variables with the given values or with uninitialized values.
			this.m_Parts = new IElement[count];
			for (int ix = 0; ix < count; ix++)
			{
				if (values == null)
				{
					// With no values, a read-only tuple gets default constants for simple types
					// and null parts for other types, while a writable tuple gets a new variable
					// from the factory for every feature.
					if (isReadOnly)
					{
						if (umlTupleType.AllStructuralFeatures[ix].Type_ is ISimpleType)
							m_Parts[ix] = elementImplContext.VariableFactoryService.CreateConstant((umlTupleType.AllStructuralFeatures[ix].Type_ as ISimpleType).DefaultContent);
						else
							m_Parts[ix] = null;
					}
					else
					{
						m_Parts[ix] = elementImplContext.VariableFactoryService.CreateVariable(umlTupleType.AllStructuralFeatures[ix].Type_);
					}
				}
				else
				{
					IElement element = values[ix] as IElement;
					if (element == null && values[ix] is IEcoObject)
						element = (values[ix] as IEcoObject).AsIObject();
					// With clone=true, as CloneValue passes, each element part is replaced by a
					// read-only clone, so primitive variable parts become constant snapshots.
					if (clone && element != null)
						m_Parts[ix] = element.CloneValue(true);
					else if (element != null)
						m_Parts[ix] = element;
					else
						if (values[ix] != null)
							m_Parts[ix] = elementImplContext.VariableFactoryService.CreateConstant(umlTupleType.AllStructuralFeatures[ix].Type_, values[ix]);
				}
			}
		}

		#endregion

		#region ITuple Members

		/// <summary />
		public Eco.UmlRt.ITupleType UmlTupleType
		{
			get { return m_UmlTupleType; }
		}

		/// <summary />
		public IPropertyCollection Properties
		{
			get { return this; }
		}

		#endregion

		#region IElement Members

		/// <summary />
		public IElement CloneValue(bool readOnly)
		{
			// The parts go back through the constructor with clone=true, so they are type-checked
			// again and each is cloned read-only whatever readOnly is; readOnly only sets the new
			// tuple's flag.
			return new TupleImpl(ElementImplContext, UmlTupleType, m_Parts, true, readOnly);
		}

		override public bool Equals(object o)
		{
			if (o is IElement)
				return IsEqual(o as IElement);
			else
				return false;
		}

		override public int GetHashCode()
		{
			// Equals and GetHashCode follow IsEqual and GetIsEqualHashCode, so hashed collections
			// compare tuples by their part values.
			return GetIsEqualHashCode();
		}


		/// <summary />
		public bool IsEqual(IElement element)
		{
			// The tuple types must be the same instance; parts are then compared pairwise through
			// newly built property adapters.
			if (element.UmlType != UmlType) return false;
			var oe = element as ITuple;
			for (int ix = 0; ix < this.UmlTupleType.Features.Count; ix++)
			{
				if (Properties[ix].IsEqual(oe.Properties[ix]) == false)
					return false;
			}
			return true;
		}

		/// <summary />
		public int GetIsEqualHashCode()
		{
			int ret = 0;
			// The hash XORs the part hashes, so null parts add nothing and order does not matter:
			// swapping two part values gives the same hash.
			foreach (object part in m_Parts)
			{
				if (part is IElement)
					ret ^= (part as IElement).GetIsEqualHashCode();
				else if (part != null)
					ret ^= part.GetHashCode();
			}
			return ret;
		}

		/// <summary />
		public void Assign(IElement element)
		{
			throw new NotImplementedException();
		}

		#region ValueChanged

		private System.EventHandler m_ValueChanged;

		/// <summary />
		public void SubscribeToValue(Eco.Subscription.ISubscriber subscriber)
		{
			// This subscribes the subscriber to each part held at the moment of the call.
			foreach (object part in m_Parts)
			{
				if (part is IElement)
					(part as IElement).SubscribeToValue(subscriber);
			}
		}

		void OnValueChanged(object sender, System.EventArgs e)
		{
			if (m_ValueChanged != null)
				m_ValueChanged(sender, e);
		}

		event System.EventHandler IElement.ValueChanged
		{
			add
			{
				// Part handlers are attached only when the first tuple handler arrives and
				// detached when the last one leaves, so each part carries at most one
				// OnValueChanged handler. The new delegate built on removal matches the one added,
				// because delegates compare by target and method.
				if (m_ValueChanged == null)
				{
					foreach (object part in m_Parts)
					{
						if (part is IElement)
							(part as IElement).ValueChanged += new System.EventHandler(OnValueChanged);
					}
				}
				m_ValueChanged += value;
			}
			remove
			{
				m_ValueChanged -= value;
				if (m_ValueChanged == null)
				{
					foreach (object part in m_Parts)
					{
						if (part is IElement)
							(part as IElement).ValueChanged -= new System.EventHandler(OnValueChanged);
					}
				}
			}
		}

		#endregion

		#endregion

		#region IVariable Members

		/// <summary />
		public ContentType ContentType
		{
			get { return ContentType.Tuple; }
		}

		/// <summary />
		public IElementCollection GetAsCollection()
		{
			return new Impl.ElementCollectionConstantImpl(ElementImplContext, UmlTupleType.CollectionType, this);
		}

		/// <summary />
		public bool Mutable
		{
			get { return false; }
		}

		/// <summary />
		public bool ReadOnly
		{
			get { return this.m_IsReadOnly; }
		}

		/// <summary />
		public bool IsProperty
		{
			get { return false; }
		}

		/// <summary />
		public IClassifier UmlType
		{
			get { return UmlTupleType; }
		}

		/// <summary />
		public object AsObject
		{
			get
			{
				// Returns a new array of the parts' raw values in feature order; null parts give
				// null entries.
				object[] ret = new object[m_Parts.Length];
				for (int ix = 0; ix < m_Parts.Length; ix++)
				{
					IElement part = m_Parts[ix];
					if (part != null)
						ret[ix] = part.AsObject;
				}
				return ret;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary />
		public T GetValue<T>()
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public void SetValue<T>(T value)
		{
			// Null clears every part to null; a TupleImpl of the same type shares its part
			// elements by reference.
			if (value == null)
			{
				for (int i = 0; i < m_Parts.Length; i++)
				{
					m_Parts[i] = null;
				}
			}
			else if (value is TupleImpl && (value as TupleImpl).UmlType == this.UmlType)
			{
				TupleImpl tuple = value as TupleImpl;
				for (int i = 0; i < m_Parts.Length; i++)
				{
					m_Parts[i] = tuple.m_Parts[i];
				}
			}
			else
			{
				throw new InvalidOperationException("Unable to assign this value to a tuple");
			}
		}

		/// <summary />
		public System.Collections.Generic.IList<T> GetAsIList<T>()
		{
			throw new NotImplementedException();
		}

		#endregion

		#region IPropertyCollection Members

		IProperty CreatePropertyAdapter(int index)
		{
			IStructuralFeature structuralFeature = UmlTupleType.AllStructuralFeatures[index];
			IElement value = m_Parts[index];

			// A class-typed feature always gets an object adapter; a missing part is replaced by
			// the factory's constant of the feature type built from null.
			if (structuralFeature.Type_.ClassifierType == ClassifierType.Class)
			{
				IObject obj = value as IObject;
				if (obj == null)
					obj = ServiceProvider.GetEcoService<Eco.Services.IVariableFactoryService>().CreateConstant(structuralFeature.Type_, null) as IObject;
				return new TuplePartImpl_Object(obj, structuralFeature, this, this.m_IsReadOnly);
			}
			else if (structuralFeature.Type_.ClassifierType == ClassifierType.Collection && (structuralFeature.Type_ as ICollectionType).ElementType.ClassifierType == ClassifierType.Class)
				return new TuplePartImpl_ElementCollection((value as IElementCollection), structuralFeature, this, this.m_IsReadOnly);
			else if (value != null && value is IElementCollection)
				return new TuplePartImpl_ElementCollection((value as IElementCollection), structuralFeature, this, this.m_IsReadOnly);
			else
				return new TuplePartImpl_Attr(value, structuralFeature, this, this.m_IsReadOnly);
		}

		/// <summary />
		public int Count
		{
			get { return m_Parts.Length; }
		}

		/// <summary />
		public IProperty this[int index]
		{
			get { return CreatePropertyAdapter(index); }
		}

		/// <summary />
		public IProperty this[IStructuralFeature feature]
		{
			get
			{
				// The feature must be owned by this tuple type itself; its
				// IndexInAllStructuralFeatures then picks the part.
				if (feature.Owner != this.UmlTupleType)
					throw new System.ArgumentException("Feature does not belong to this tuple");
				return CreatePropertyAdapter(feature.IndexInAllStructuralFeatures);
			}
		}

		/// <summary />
		public IProperty this[string name]
		{
			get 
			{
				IStructuralFeature sf = UmlTupleType.AllStructuralFeatures.GetItemByName(name);
				if (sf == null)
					throw new ArgumentException("Tuple has no property with the name " + name, name);
				// Name lookup goes through the feature indexer, so the ownership check applies
				// here too.
				return this[sf];
			}
		}

		/// <summary />
		public IProperty GetByLoopbackIndex(int loopbackIndex)
		{
			throw new System.InvalidOperationException("Tuples don't have loopbackindices");
		}

		/// <summary />
		public void SubscribeToPropertyChanged(Eco.Subscription.ISubscriber subscriber)
		{
			// Property changes of a tuple are value changes of its parts, so this subscribes to
			// every part.
			this.SubscribeToValue(subscriber);
		}

		#endregion

		#region IElementProvider Members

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
	}
}
