/*
 * Tuple part adapter for class-typed features that also exposes the wrapped IObject's members by
 * forwarding each call to it. This lets the tuple part stand wherever an IObject or IEcoObject is
 * expected. Delete and Clear act on the underlying object itself, not only on the tuple's view of
 * it.
 */
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public class TuplePartImpl_Object: TuplePartImpl, IObject, IEcoObject
	{
		private readonly IObject m_Object;

		protected override IElement GetValue()
		{
			return m_Object;
		}

		/// <summary />
		public TuplePartImpl_Object(IObject value, IStructuralFeature structuralFeature, TupleImpl owner, bool isReadOnly)
			: base(structuralFeature, owner, isReadOnly)
		{
			// The object may be null, since TupleImpl takes the factory's constant with an as
			// IObject cast; every forwarding member dereferences it.
			m_Object = value;
		}

		#region IObject Members

		/// <summary />
		public IPropertyCollection Properties
		{
			get { return m_Object.Properties; }
		}

		/// <summary />
		public void Clear()
		{
			m_Object.Clear();
		}

		/// <summary />
		public int Count
		{
			get { return m_Object.Count; }
		}

		/// <summary />
		public IClass UmlClass
		{
			get { return m_Object.UmlClass; }
		}

		/// <summary />
		public IObjectList GetAsList()
		{
			return m_Object.GetAsList();
		}

		/// <summary />
		public bool Deleted
		{
			get { return m_Object.Deleted; }
		}

		/// <summary />
		public bool IsDeletable
		{
			get { return m_Object.IsDeletable; }
		}

		/// <summary />
		public INonDeletableReason NonDeletableReason
		{
			get { return m_Object.NonDeletableReason; }
		}

		/// <summary />
		public void Delete()
		{
			m_Object.Delete();
		}

		/// <summary />
		public void EnsureFetched()
		{
			m_Object.EnsureFetched();
		}

		/// <summary />
		public IObjectInstance ObjectInstance
		{
			get { return m_Object.ObjectInstance; }
		}

		/// <summary />
		public string DefaultStringRepresentation
		{
			get 
			{
				return m_Object.DefaultStringRepresentation; 
			}
		}
		#endregion
		#region IEcoObject Members

		IObjectInstance IEcoObject.AsIObject()
		{
			// Returns the wrapped object's instance, so code that unwraps an IEcoObject, as
			// TupleImpl's constructor does, reaches the real object rather than this adapter.
			return ObjectInstance;
		}

		#endregion
	}
}
