/*
 * Tests build a new model in a temporary folder and then drive the documentation logic against it.
 * They store and read HTML documentation per element, fall back to a tagged value or a marker,
 * render the documentation table, show one element's page, and publish a site. Each test instance
 * gets its own folder, created in the constructor and deleted in Dispose. NewModel replaces the
 * editor's single global model each time, so all tests share that global state and rely on the
 * constructor to reset it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Eco.Documtr.Edit.Html;
using Eco.ModelLayer;
using Eco.Modlr.ModelEditor;
using Modlr.Logic;
using ModlrExtendedModelLayer;
using Xunit;

namespace Eco.Tests
{
  /// <summary>
  /// The documentation plug-in (002), hosted by the stand-in model editor: a model in package Shop of
  /// Customer (attribute Name, method Buy) and Order, joined by the ends Customer and "Orders & returns".
  /// </summary>
  public class DocumentationPluginTests : IDisposable
  {
    /// <summary>
    /// A unique folder per test instance keeps runs from seeing each other's documentation files;
    /// Guid format "N" gives 32 hex digits with no dashes.
    /// </summary>
    readonly string m_Folder = Path.Combine(Path.GetTempPath(), "modlr-" + Guid.NewGuid().ToString("N"));
    readonly Class m_Customer, m_Order;
    readonly Eco.ModelLayer.Attribute m_Name;
    readonly Method m_Buy;

    public DocumentationPluginTests()
    {
      Directory.CreateDirectory(m_Folder);
      // The documentation files are later read from a Doc subfolder of this folder, one file per
      // class id.
      GA.Singleton.NewModel(m_Folder);
      // Cleared before the model is built so the later null checks see only errors raised by this
      // test.
      ExceptionDialog.LastShown = null;
      EcoModelLayerSpace_WithDiagrams es = GA.Singleton.GetCurrentEcoSpace();
      Package shop = new Package(es) { Name = "Shop" };
      m_Customer = new Class(es) { Name = "Customer", Package_ = shop };
      m_Order = new Class(es) { Name = "Order", Package_ = shop };
      m_Name = new Eco.ModelLayer.Attribute(es) { Name = "Name", Type = "String", Owner = m_Customer };
      m_Buy = new Method(es) { Name = "Buy", Parameters = "amount: Integer", ReturnType = "Boolean", Owner = m_Customer };
      // The ampersand in this end's name is there to check escaping when the site is published.
      AssociationEnd orders = new AssociationEnd(es) { Name = "Orders & returns", Multiplicity = "0..*", Participant = m_Order };
      // The two ends point at each other through OtherEnd; the Customer end is made second so it
      // can name the orders end directly.
      orders.OtherEnd = new AssociationEnd(es) { Name = "Customer", Multiplicity = "0..1", Participant = m_Customer, OtherEnd = orders };
    }

    public void Dispose()
    {
      // This comes before the delete so the open documentation file is written and released first.
      DocumentationLogic.DoDocLines(null, new StringBuilder(), new Dictionary<string, object>()); // saves the file held open
      // A recursive delete also removes the Doc folder and any published site made inside this
      // folder.
      Directory.Delete(m_Folder, true);
    }

    /// <summary>
    /// Customer and its Name attribute both get documentation, and both entries land in the
    /// Customer class file, as the first test checks.
    /// </summary>
    void Document()
    {
      DocumentationLogic.SetExistingDocumentation(m_Customer, m_Customer.id, "<p>Buys things.</p>");
      DocumentationLogic.SetExistingDocumentation(m_Name, m_Name.id, "<b>Full name</b>");
    }

    [Fact]
    public void DocumentationOfAClassAndItsAttributeIsStoredInTheClassFileAndReadBack()
    {
      Document();
      // Buy gets the no-doc marker in upper case, and the file checked below lists only Customer
      // and Name, so a value that matches the marker apart from case is not stored.
      DocumentationLogic.SetExistingDocumentation(m_Buy, m_Buy.id, DocumentationLogic._kNoDocFound.ToUpper());
      // Moving DoDocLines on to another class makes the held-open Customer file be saved, so it
      // can be loaded just below.
      DocumentationLogic.DoDocLines(m_Order, new StringBuilder(), new Dictionary<string, object>());
      // A class and its members share one file under Doc, named from the class id with extension
      // .modlrdoc.
      XElement file = XElement.Load(Path.Combine(m_Folder, "Doc", m_Customer.id + ".modlrdoc"));
      Assert.Equal(new[] { m_Customer.id, m_Name.id }, file.Elements("doc").Select(d => d.Attribute("id").Value));
      Assert.Equal("<p>Buys things.</p>", DocumentationLogic.GetExistingDocumentation(m_Customer, m_Customer.id));
      Assert.Equal("<b>Full name</b>", DocumentationLogic.GetExistingDocumentation(m_Name, m_Name.id));
    }

    void TagOrder()
    {
      // With no stored documentation, GetExistingDocumentation falls back to this tag's value and
      // wraps it in a div.
      m_Order.TaggedValue.Add(new TaggedValue(GA.Singleton.GetCurrentEcoSpace()) { Tag = "EcoModeler.Documentation", Value = "From the model" });
    }

    [Fact]
    public void WithoutDocumentationTheModelsTaggedValueOrTheMarkerIsGiven()
    {
      TagOrder();
      Assert.Equal("<div>From the model</div>", DocumentationLogic.GetExistingDocumentation(m_Order, m_Order.id));
      Assert.Equal(DocumentationLogic._kNoDocFound, DocumentationLogic.GetExistingDocumentation(m_Buy, m_Buy.id));
      Assert.Null(ExceptionDialog.LastShown);
    }

    [Fact]
    public void DocLinesListTheClassThenAttributesMethodsAndFarEnds()
    {
      Document();
      StringBuilder sb = new StringBuilder();
      Dictionary<string, object> idmem = new Dictionary<string, object>();
      DocumentationLogic.DoDocLines(m_Customer, sb, idmem);
      string html = sb.ToString();
      // Finds where each expected cell starts; the check below needs the first one present and
      // each later one after the previous. IndexOf gives -1 for a missing cell, which breaks the
      // order: positions 10, 50, -1 fail at the last pair.
      int[] at = new[] { ">Customer</td>", ">Name: String</td>", ">Buy(amount: Integer): Boolean</td>", ">Orders & returns : Order</td>" }.Select(r => html.IndexOf(r)).ToArray();
      Assert.True(at[0] >= 0 && at.Zip(at.Skip(1), (a, b) => a < b).All(x => x), html);
      // Four entries, one for each of the four rows checked above.
      Assert.Equal(4, idmem.Count);
      // The attribute's cell carries its id, and the stored HTML appears unescaped inside it.
      Assert.Contains("<td id='" + m_Name.id + "' bgcolor='White'><b>Full name</b></td>", html);
    }

    [Fact]
    public void SingleItemDisplayWritesItsTemporaryPage()
    {
      Document();
      string page = null;
      // page starts as null and comes back by ref as the path of the temporary file that was
      // written.
      DocumentationLogic.SingleItemDocumentationDisplay(m_Customer, ref page);
      Assert.Equal("<html><body><p>Buys things.</p></body></html>", File.ReadAllText(page));
    }

    [Fact]
    public void SingleItemDisplayShowsImagesFromTheLocalImageFolder()
    {
      // The image source uses the local image prefix, and the page must keep the tag exactly as
      // stored.
      string image = "<img src='" + DocumentationLogic.LocalHtmlImagePrefix + "logo.png'/>";
      DocumentationLogic.SetExistingDocumentation(m_Customer, m_Customer.id, image);
      string page = null;
      DocumentationLogic.SingleItemDocumentationDisplay(m_Customer, ref page);
      Assert.Equal("<html><body>" + image + "</body></html>", File.ReadAllText(page));
    }

    [Fact]
    public void PublishWritesAnXmlAndAPageForEachClassThroughTheStyleSheets()
    {
      Document();
      TagOrder();
      string site = Path.Combine(m_Folder, "site");
      Directory.CreateDirectory(site);
      File.WriteAllText(Path.Combine(site, "style.css"), "body {}");
      // Settings go to a file inside the test folder, so the DocPublishPath checked at the end is
      // written where Dispose deletes it.
      ModlrSettings.SettingsFile = Path.Combine(m_Folder, "settings.xml");
      PublishDocumentation.Publish(site);
      Assert.Null(ExceptionDialog.LastShown);
      // A stylesheet already in the site folder is left as it was.
      Assert.Equal("body {}", File.ReadAllText(Path.Combine(site, "style.css")));
      Assert.Contains("<a href=\"customer.htm\">Customer</a>", File.ReadAllText(Path.Combine(site, "index.htm")));
      // customer.xml holds the documentation in CDATA, so the HTML is not escaped there.
      Assert.Contains("<![CDATA[<b>Full name</b>]]>", File.ReadAllText(Path.Combine(site, "customer.xml")));
      string customer = File.ReadAllText(Path.Combine(site, "customer.htm"));
      // The far end links to order.htm; its text shows the ampersand escaped and the multiplicity
      // in brackets.
      foreach (string s in new[] { "<p>Buys things.</p>", "Name: String", "<b>Full name</b>", "Buy(amount: Integer): Boolean", "<a href=\"order.htm\">Orders &amp; returns (0..*)</a>" })
        Assert.Contains(s, customer);
      // The tagged value, already wrapped in a div, is wrapped once more by the page.
      Assert.Contains("<div><div>From the model</div></div>", File.ReadAllText(Path.Combine(site, "order.htm"))); // the tagged value of an IObject
      Assert.True(File.Exists(Path.Combine(site, "order.xml")));
      Assert.Equal(site, ModlrSettings.GetSetting("DocPublishPath"));
    }

    [Fact]
    public void PublishWritesAPageForAClassInANestedPackage()
    {
      EcoModelLayerSpace_WithDiagrams es = GA.Singleton.GetCurrentEcoSpace();
      // Billing sits inside Shop, so Invoice is one package deeper than the other classes;
      // publishing must still list it and write its page.
      new Class(es) { Name = "Invoice", Package_ = new Package(es) { Name = "Billing", Package_ = m_Customer.Package_ } };
      string site = Path.Combine(m_Folder, "site");
      Directory.CreateDirectory(site);
      ModlrSettings.SettingsFile = Path.Combine(m_Folder, "settings.xml");
      PublishDocumentation.Publish(site);
      Assert.Null(ExceptionDialog.LastShown);
      Assert.Contains("<a href=\"invoice.htm\">Invoice</a>", File.ReadAllText(Path.Combine(site, "index.htm")));
      Assert.True(File.Exists(Path.Combine(site, "invoice.htm")));
    }
  }
}
