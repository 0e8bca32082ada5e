namespace Eco.UmlCodeAttributes
{
	using System;

	/// <summary>
	/// Marks a type or member as an element of the model. The meta type tells what kind of element
	/// it is ("Package", "Association", "AssociationEnd", "AssociationClass"); a class or an
	/// attribute leaves it empty. Index is the member's loopback index, -1 when it has none.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class UmlElementAttribute : Attribute
	{
		private readonly string m_MetaType;
		private string m_Id;
		private int m_Index = -1;

		public UmlElementAttribute()
			: this("")
		{
		}

		public UmlElementAttribute(string metaType)
		{
			m_MetaType = metaType;
		}

		/// <summary>
		/// The kind of model element, or "" for a class or an attribute.
		/// </summary>
		public string MetaType
		{
			get { return m_MetaType; }
		}

		/// <summary>
		/// The id of the model element.
		/// </summary>
		public string Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// The loopback index of a member, or -1.
		/// </summary>
		public int Index
		{
			get { return m_Index; }
			set { m_Index = value; }
		}
	}
}
