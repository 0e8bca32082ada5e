/*
 * A primitive whose value is fixed at construction: ReadOnly is always true, so the inherited
 * AsObject setter throws and read-only clones return this instance.
 */
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary />
	public sealed class PrimitiveConstantImpl : PrimitiveImpl
	{
		/// <summary />
		public PrimitiveConstantImpl(IElementImplContext elementImplContext, IDataType umlType, object initialValue)
			: base(elementImplContext, umlType, initialValue)
		{
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return true; }
		}
	}
}
