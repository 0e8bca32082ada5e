using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Eco.Report
{
	/// <summary>
	/// Lays a loaded report template out on the pages of a fixed document.
	/// </summary>
	public class ReportTemplateRenderer
	{
		private const double c_Margin = 48;
		private FixedDocument m_document;
		private FixedPage m_page;
		private Header m_header;
		private Footer m_footer;
		private double m_top;
		private double m_bottom;
		private bool m_pageHasParts;

		/// <summary>
		/// The Header goes at the top and the Footer at the bottom of every page; between them the
		/// template's other parts follow in order. A ListContent gives its Header, one part per item
		/// (its ItemTemplate over the item), each item's SubList, and its Footer; its HeaderRepeated
		/// heads every further page the list runs onto. A part that does not fit starts a new page.
		/// Parts are copied out of the template through XAML with their bindings, so the template
		/// stays whole and a header can be placed on many pages.
		/// </summary>
		public void RenderFixedDoc(ReportTemplate rt, FixedDocument fd)
		{
			EditorHelper.Register<BindingExpression, BindingConvertor>();
			m_document = fd;
			m_header = rt.Children.OfType<Header>().FirstOrDefault();
			m_footer = rt.Children.OfType<Footer>().FirstOrDefault();
			rt.Measure(new Size(PageWidth, double.PositiveInfinity));
			NewPage(null);
			foreach (FrameworkElement part in rt.Children)
			{
				if (part is Header || part is Footer)
					continue;
				if (part is ListContent)
					RenderList(part as ListContent);
				else
					Place(Copy(part, part.DataContext), null);
			}
		}

		private double PageWidth
		{
			get { return m_document.DocumentPaginator.PageSize.Width - 2 * c_Margin; }
		}

		private void RenderList(ListContent list)
		{
			Place(Copy(list.Header, list.DataContext), null);
			foreach (object item in list.Items)
			{
				Place(new ContentPresenter() { Content = item, ContentTemplate = list.ItemTemplate }, list);
				if (list.SubList != null)
				{
					ListContent subList = (ListContent)Copy(list.SubList, item);
					subList.Measure(new Size(PageWidth, double.PositiveInfinity));
					RenderList(subList);
				}
			}
			Place(Copy(list.Footer, list.DataContext), null);
		}

		private FrameworkElement Copy(FrameworkElement part, object dataContext)
		{
			if (part == null)
				return null;
			FrameworkElement copy = (FrameworkElement)XamlReader.Parse(XamlWriter.Save(part));
			copy.DataContext = dataContext;
			return copy;
		}

		private void Place(FrameworkElement part, ListContent continuedList)
		{
			if (part == null)
				return;
			Fit(part);
			if (m_pageHasParts && m_top + part.DesiredSize.Height > m_bottom)
			{
				NewPage(continuedList);
				Fit(part);
			}
			PutAt(part, m_top);
			m_top += part.DesiredSize.Height;
			m_pageHasParts = true;
		}

		private void NewPage(ListContent continuedList)
		{
			Size size = m_document.DocumentPaginator.PageSize;
			m_page = new FixedPage() { Width = size.Width, Height = size.Height };
			m_document.Pages.Add(new PageContent() { Child = m_page });
			m_top = c_Margin;
			m_bottom = size.Height - c_Margin;
			m_pageHasParts = false;
			if (m_footer != null)
			{
				FrameworkElement footer = Copy(m_footer, m_footer.DataContext);
				Fit(footer);
				m_bottom -= footer.DesiredSize.Height;
				PutAt(footer, m_bottom);
			}
			if (m_header != null)
			{
				FrameworkElement header = Copy(m_header, m_header.DataContext);
				Fit(header);
				PutAt(header, m_top);
				m_top += header.DesiredSize.Height;
			}
			if (continuedList != null && continuedList.HeaderRepeated != null)
				Place(Copy(continuedList.HeaderRepeated, continuedList.DataContext), null);
		}

		private void Fit(FrameworkElement part)
		{
			part.Width = PageWidth;
			part.Measure(new Size(PageWidth, double.PositiveInfinity));
		}

		private void PutAt(FrameworkElement part, double top)
		{
			FixedPage.SetLeft(part, c_Margin);
			FixedPage.SetTop(part, top);
			m_page.Children.Add(part);
		}
	}
}
