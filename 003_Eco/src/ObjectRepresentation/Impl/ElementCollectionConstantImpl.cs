using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A collection whose elements are fixed when it is made.
	/// </summary>
	public sealed class ElementCollectionConstantImpl : ElementCollectionImpl
	{
		/// <summary />
		public ElementCollectionConstantImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue)
			: base(elementImplContext, umlCollectionType, initialValue)
		{
		}

		/// <summary />
		internal ElementCollectionConstantImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, ElementCollectionContentImpl<IElement> content)
			: base(elementImplContext, umlCollectionType, content)
		{
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return true; }
		}
	}
}
