/*
 * Renders a named report for one object into a FixedDocument and shows it in documentViewer1.
 * PerformReport looks up the report's XML definition, binds the template to the given space and
 * object, then renders it.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Eco.Report;
using Eco.ObjectRepresentation;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Xml.Linq;

namespace WECPOFLogic
{
    public partial class ReportViewer : UserControl
    {
		public ReportViewer()
        {
            InitializeComponent();
        }
        
        public void PerformReport(IEcoObject obj, Type ecoSpaceType, Eco.Handles.EcoSpace ecoSpace, string reportName, ResourceDictionary rd)
        {
			var xmlDef = Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.ReportXmlDefFromName(reportName, ecoSpaceType);
			XDocument xd = XDocument.Parse(xmlDef);
            ReportTemplate rt = ReportUtilities.LoadReport(xd, ecoSpace,obj);
            ReportTemplateRenderer renderer = new ReportTemplateRenderer();
            FixedDocument fd = new FixedDocument();
            // Both the template and the output document get the same dictionary, so resource
            // lookups resolve identically while rendering and while viewing.
            rt.Resources = rd;
            fd.Resources = rd;
            renderer.RenderFixedDoc(rt, fd);

            this.documentViewer1.Document = fd;
            // Each call attaches the handler to its newly created document only.
            fd.PreviewMouseMove += new MouseEventHandler(fd_PreviewMouseMove);
        }

        void fd_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Marking preview mouse moves as handled keeps them from reaching the elements on the
            // rendered pages.
            e.Handled = true;
        }

    }
}
