/*
 * Tuple part adapter for attribute values: it holds the part element given at construction, which
 * may be null, and returns it unchanged from GetValue.
 */
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public class TuplePartImpl_Attr : TuplePartImpl
	{
		readonly IElement m_Value;

		protected override IElement GetValue()
		{
			return m_Value;
		}

		/// <summary />
		public TuplePartImpl_Attr(IElement value, IStructuralFeature structuralFeature, TupleImpl owner, bool isReadOnly)
			: base(structuralFeature, owner, isReadOnly)
		{
			m_Value = value;
		}
	}
}
