using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Report
{
	/// <summary>
	/// What a report template binds to: an element whose indexer evaluates an OCL expression on
	/// it, so "{Binding [self.Address]}" shows the address. A value comes back as itself (bindings
	/// format it), an object as a ReportElement for it, a collection as a list of ReportElements,
	/// the items of a ListContent.
	/// </summary>
	public class ReportElement
	{
		private IOclService m_oclService;
		private IElement m_element;

		public ReportElement(IOclService oclService, IElement element)
		{
			m_oclService = oclService;
			m_element = element;
		}

		public object this[string expression]
		{
			get { return Wrap(m_oclService.Evaluate(m_element, expression)); }
		}

		private object Wrap(IElement result)
		{
			if (result == null || result.AsObject == null)
				return null;
			if (result.ContentType == ContentType.Object)
				return new ReportElement(m_oclService, result);
			if (result.ContentType != ContentType.CollectionElement && result.ContentType != ContentType.Bag)
				return result.AsObject;
			List<ReportElement> items = new List<ReportElement>();
			foreach (IElement item in result.GetAsCollection())
				items.Add(new ReportElement(m_oclService, item));
			return items;
		}

		/// <summary>
		/// An object shows as its default string representation.
		/// </summary>
		public override string ToString()
		{
			IObject obj = m_element as IObject;
			return obj != null ? obj.DefaultStringRepresentation : m_element.AsObject.ToString();
		}
	}
}
