namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Marks a collection type, telling the class of its elements, so that a property of the type
	/// can be read as a multi-valued association end.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
	public sealed class UmlCollectionAttribute : Attribute
	{
		private readonly Type m_ElementType;

		public UmlCollectionAttribute(Type elementType)
		{
			m_ElementType = elementType;
		}

		/// <summary>
		/// The type of the elements.
		/// </summary>
		public Type ElementType
		{
			get { return m_ElementType; }
		}
	}
}
