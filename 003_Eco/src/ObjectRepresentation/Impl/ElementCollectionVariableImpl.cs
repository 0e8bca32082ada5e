using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A collection whose elements may be added, inserted, removed and replaced; it tells its
	/// subscribers of each change.
	/// </summary>
	public class ElementCollectionVariableImpl : ElementCollectionImpl, IVariable
	{
		/// <summary />
		public ElementCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue)
			: base(elementImplContext, umlCollectionType, initialValue)
		{
		}

		/// <summary />
		internal ElementCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, ElementCollectionContentImpl<IElement> content)
			: base(elementImplContext, umlCollectionType, content)
		{
		}

		/// <summary />
		public override bool ReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// The static type of the variable is its collection type, fixed at construction.
		/// </summary>
		IClassifier IVariable.StaticUmlType
		{
			get { return UmlType; }
		}
	}
}
