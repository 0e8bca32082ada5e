using System;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Tells which element changed.
	/// </summary>
	public class ElementChangedEventArgs : EventArgs
	{
		private readonly IElement m_Element;

		/// <summary />
		public ElementChangedEventArgs(IElement element)
		{
			m_Element = element;
		}

		/// <summary>
		/// The element that changed.
		/// </summary>
		public IElement Element
		{
			get { return m_Element; }
		}
	}
}
