using System.Linq;
using System.Windows.Markup;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Report
{
	public static class ReportUtilities
	{
		/// <summary>
		/// A report definition is a Report element holding one ReportTemplate written in XAML, with
		/// its xmlns declarations on the template. The template is read and given the root object
		/// as its data context, so its bindings evaluate OCL on that object.
		/// </summary>
		public static ReportTemplate LoadReport(XDocument xd, EcoSpace ecoSpace, IEcoObject root)
		{
			ReportTemplate rt = (ReportTemplate)XamlReader.Parse(xd.Root.Elements().First().ToString());
			rt.DataContext = new ReportElement(EcoServiceHelper.GetOclService(ecoSpace), root.AsIObject());
			return rt;
		}
	}
}
