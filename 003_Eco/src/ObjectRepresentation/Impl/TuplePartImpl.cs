/*
 * Base adapter that presents one part of a TupleImpl as an IProperty bound to its structural
 * feature. Subclasses supply the underlying element through GetValue, and most members forward to
 * it. ContentType, Mutable and AsObject dereference that element directly, so they need a non-null
 * part. Equality, hashing, subscription and events treat a null part as empty. UmlType comes from
 * the feature rather than from the element, and ReadOnly combines the owner's flag with the
 * element's own state.
 */
using System;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public abstract class TuplePartImpl : IProperty
	{
		private IStructuralFeature m_StructuralFeature;
		private TupleImpl m_Owner;
		private readonly bool m_IsReadOnly;

		/// <summary />
		protected abstract IElement GetValue();

		protected IElement Value
		{
			get { return GetValue(); }
		}

		/// <summary />
		public TuplePartImpl(IStructuralFeature structuralFeature, TupleImpl owner, bool isReadOnly)
		{
			this.m_Owner = owner;
			this.m_IsReadOnly = isReadOnly;
			this.m_StructuralFeature = structuralFeature;
		}

		#region IProperty Members

		/// <summary />
		public IStructuralFeature StructuralFeature
		{
			get { return m_StructuralFeature; }
		}

		/// <summary />
		public IFeatured Owner
		{
			get { return m_Owner; }
		}

		#endregion

		#region IElement Members

		/// <summary />
		public IElement CloneValue(bool readOnly)
		{
			// A non-null part clones itself; otherwise the owner's variable factory builds a
			// constant from the null part.
			if (Value != null)
				return Value.CloneValue(readOnly);
			else
				return this.m_Owner.ElementImplContext.VariableFactoryService.CreateConstant(Value);
		}

		/// <summary />
		public bool IsEqual(IElement element)
		{
			if (Value == null) {
				// A null part equals another tuple part whose value is null, or a null element;
				// any other case goes to the part's own IsEqual.
				if(element is TuplePartImpl)
					return (element as TuplePartImpl).Value == null;
				else
					return (element == null);
			}
			else
				return Value.IsEqual(element);
		}

		/// <summary />
		public int GetIsEqualHashCode()
		{
			if (Value == null)
				return 0;
			else
				return Value.GetIsEqualHashCode();
		}

		/// <summary />
		public void Assign(IElement element)
		{
			throw new NotImplementedException("Assign");
		}

		#region ValueChanged

		/// <summary />
		public void SubscribeToValue(Eco.Subscription.ISubscriber subscriber)
		{
			if (Value != null)
				Value.SubscribeToValue(subscriber);
		}

		event System.EventHandler IElement.ValueChanged
		{
			add { 
				// Handlers attach straight to the part, so the adapter keeps no handler list of
				// its own, and nothing is registered when the part is null.
				if(Value != null)
					Value.ValueChanged += value; 
			}
			remove {
				if (Value != null)
					Value.ValueChanged -= value;
			}
		}

		#endregion

		#endregion

		#region IVariable Members

		/// <summary />
		public ContentType ContentType
		{
			get { return Value.ContentType; }
		}

		/// <summary />
		public IElementCollection GetAsCollection()
		{
			// A collection-typed feature wraps this adapter in a constant collection of that same
			// type; any other type uses its CollectionType.
			if (UmlType is ICollectionType)
				return new Impl.ElementCollectionConstantImpl(m_Owner.ElementImplContext, UmlType as ICollectionType, this);
			else
				return new Impl.ElementCollectionConstantImpl(m_Owner.ElementImplContext, UmlType.CollectionType, this);
		}

		/// <summary />
		public bool Mutable
		{
			get { return Value.Mutable; }
		}

		/// <summary />
		public bool ReadOnly
		{
			// A null part counts as read-only, so the AsObject setter rejects it before
			// dereferencing it.
			get { return this.m_IsReadOnly || Value == null || Value.ReadOnly; }
		}

		/// <summary />
		public bool IsProperty
		{
			get { return true; }
		}

		/// <summary />
		public IClassifier UmlType
		{
			get { return m_StructuralFeature.Type_; }
		}

		/// <summary />
		public object AsObject
		{
			get
			{
				return Value.AsObject;
			}
			set
			{
				if (ReadOnly)
					throw new InvalidOperationException("ReadOnly");
				// Writes go straight to the underlying element, which applies its own read-only
				// rule as well.
				Value.AsObject = value;
			}
		}

		/// <summary />
		public T GetValue<T>()
		{
			object value = AsObject;
			if (value is T)
				return (T)value;
			else
				return default(T);
		}

		/// <summary />
		public void SetValue<T>(T value)
		{
			throw new NotImplementedException();
		}

		/// <summary />
		public System.Collections.Generic.IList<T> GetAsIList<T>()
		{
			throw new NotImplementedException();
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
			// The service provider comes from the owning tuple's context.
			get { return ((IElement)Owner).ServiceProvider; }
		}

		#endregion
	}

}
