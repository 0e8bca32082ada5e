/*
 * Publishes the model held in the current object space as a static HTML site in a chosen
 * directory. Publish first writes the embedded stylesheets into that directory, then builds XML
 * documents by walking tree definitions over packages, diagrams, classes and VAC definitions, and
 * turns each one into an .htm page with the matching XSLT. Every walked object passes through
 * ObjectToXElementWithIndentation_AndDocumentation, which adds documentation text, display
 * strings, href links and diagram images. Links and page names both come from GetFileName, so they
 * agree. The static image dictionary is reset at the start of each publish, and a tree definition
 * must be loaded before each walk phase.
 */
namespace Eco.Documtr.Edit.Html
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using System.Xml.Xsl;
    using Eco.Handles;
    using Eco.Linq;
    using Eco.ModelLayer;
    using Eco.Modlr.ModelEditor;
    using Eco.ObjectRepresentation;
    using Eco.Tree;
    using ModlrDiagrams;
    using ModlrExtendedModelLayer;
    using Attribute = Eco.ModelLayer.Attribute;

    /// <summary>
    /// Publish is static, but it creates an instance to reach the three tree-definition handles
    /// filled by InitializeComponent and to carry the target path used when rendering images.
    /// </summary>
    public class PublishDocumentation : Component
    {
        #region XSLT files
        /// <summary>
        /// Each name is both the suffix of an embedded resource and the file name written to the
        /// output directory. SaveAndTransform loads the stylesheet from that directory, so the two
        /// names must match.
        /// </summary>
        private const string cssfile = "style.css";
        private const string xsltfile_class = "XSLT_class.xslt";
        private const string xsltfile_diagram = "XSLT_diagram.xslt";
        private const string xsltfile_index = "XSLT_index.xslt";
        private const string xsltfile_statediagram = "XSLT_statediagram.xslt";
        private const string xsltfile_vacdiagram = "XSLT_vacdiagram.xslt";
        private const string xsltfile_vacdefinition = "XSLT_vacdefinition.xslt";
        #endregion

        /// <summary>
        /// Target directory, set by Publish. Only the image rendering inside the conversion method
        /// reads it.
        /// </summary>
        private string _path;
        /// <summary>
        /// Stays null until the first Publish call. Being non-null is what turns on diagram image
        /// rendering in the conversion method. Keys are diagrams and values are their image paths.
        /// </summary>
        private static Dictionary<AbstractDiagram, string> _renderedImages;

        private EcoTreeDefinitionHandle ecoTreeDefinitionHandle_Package;
        private EcoTreeDefinitionHandle ecoTreeDefinitionHandle_Class;
        private EcoTreeDefinitionHandle ecoTreeDefinitionHandle_Diagram;
        private IContainer components = null;

        public static void Publish(string path)
        {
            try
            {
                // A fresh dictionary per publish means every diagram is rendered again on each
                // run.
                _renderedImages = new Dictionary<AbstractDiagram, string>();
                var repo = global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace();
                // These calls must come before any SaveAndTransform, because every transform loads
                // its stylesheet from path. A file that already exists is left as it is, so edited
                // stylesheets survive a republish.
                EnsureXslt(path, cssfile);
                EnsureXslt(path, xsltfile_class);
                EnsureXslt(path, xsltfile_diagram);
                EnsureXslt(path, xsltfile_index);
                EnsureXslt(path, xsltfile_statediagram);
                EnsureXslt(path, xsltfile_vacdiagram);
                EnsureXslt(path, xsltfile_vacdefinition);
                var diagrams = (from x in new EcoQuery<AbstractDiagram>(repo) { InPS = false } select x);
                // Only packages with no owning package are passed to the index walk.
                var Packages = (from x in new EcoQuery<Package>(repo) { InPS = false }
                                where x.Package_ == null
                                orderby x.Name
                                select x);
                // The index lists only definitions used in at least one VAC step, while the later
                // page loop takes all of them.
                var vacdefinitions = (from x in new EcoQuery<VACDefinition>(repo) { InPS = false }
                                    where x.UsedInVACSteps.Count > 0
                                    orderby x.Name
                                    select x);
                XDocument xdoc_index = new XDocument(new XElement("contents"));
                EcoTreeDefinition td = new EcoTreeDefinition();
                // The instance exists for its handles, whose definitions InitializeComponent loads
                // from resources, and for _path.
                PublishDocumentation publishDocumentation = new PublishDocumentation();
                publishDocumentation._path = path;
                // The type system is needed to parse each tree definition string passed to
                // LoadFromString.
                Eco.UmlRt.IEcoTypeSystem ts = ((EcoSpace)global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace()).TypeSystem;
                // First the index-file.
                td.LoadFromString(ts, publishDocumentation.ecoTreeDefinitionHandle_Package.Definition);
                // The four sections appear under the root in the order they are added, which is
                // the order the index stylesheet receives them.
                XElement xpackages = new XElement("packages");
                XElement xdiagrams = new XElement("diagrams");
                XElement xvacdefinitions = new XElement("vacdefinitions");
                XElement xvacdiagrams = new XElement("vacdiagrams");
                xdoc_index.Root.Add(xpackages);
                xdoc_index.Root.Add(xdiagrams);
                xdoc_index.Root.Add(xvacdefinitions);
                xdoc_index.Root.Add(xvacdiagrams);
                td.WalkNamedTree(Packages, "Package", xpackages, EcoTreeUtility.AttributesToXElements,
                    publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                td.WalkNamedTree(diagrams, "Diagram", xdiagrams, EcoTreeUtility.AttributesToXElements,
                    publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                td.WalkNamedTree(vacdefinitions, "VACDefinition", xvacdefinitions, EcoTreeUtility.AttributesToXElements,
                    publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                td.WalkNamedTree(diagrams, "VACDiagram", xvacdiagrams, EcoTreeUtility.AttributesToXElements,
                    publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                // Writes index.xml next to the output and transforms it into index.htm.
                SaveAndTransform(xdoc_index, path, "index.xml", xsltfile_index);
                // Then the diagram-files.
                td.LoadFromString(ts, publishDocumentation.ecoTreeDefinitionHandle_Diagram.Definition);
                // The diagram type picks both the tree node name and the stylesheet, and any other
                // kind of diagram gets no page. For example, a Diagram named "Main View" becomes
                // classdiagram_main_view.xml and classdiagram_main_view.htm.
                foreach (var d in diagrams)
                {
                    XDocument xdoc = new XDocument(new XElement("contents"));
                    if (d is Diagram)
                    {
                        td.WalkNamedTree(d.AsIObject(), "Diagram", xdoc.Root, EcoTreeUtility.AttributesToXElements,
                            publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                        SaveAndTransform(xdoc, path, GetFileName(d) + ".xml", xsltfile_diagram);
                    }
                    else if (d is AttributeStateDiagram)
                    {
                        td.WalkNamedTree(d.AsIObject(), "AttributeStateDiagram", xdoc.Root, EcoTreeUtility.AttributesToXElements,
                            publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                        SaveAndTransform(xdoc, path, GetFileName(d) + ".xml", xsltfile_statediagram);
                    }
                    else if (d is VACDiagram)
                    {
                        td.WalkNamedTree(d.AsIObject(), "VACDiagram", xdoc.Root, EcoTreeUtility.AttributesToXElements,
                            publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                        SaveAndTransform(xdoc, path, GetFileName(d) + ".xml", xsltfile_vacdiagram);
                    }
                }
                // Then the class-files.
                td.LoadFromString(ts, publishDocumentation.ecoTreeDefinitionHandle_Class.Definition);
                // Every package is queried, nested ones included, so each class owned by a package
                // gets a page.
                foreach (var p in (from x in new EcoQuery<Package>(repo) { InPS = false } select x))
                {
                    // Only direct Class elements get pages here; other owned elements are skipped.
                    for (int i = 0; i < p.OwnedElement.Count; i++)
                    {
                        if (p.OwnedElement[i] is Class)
                        {
                            XDocument xdoc = new XDocument(new XElement("contents"));
                            var io = (p.OwnedElement[i] as Class).AsIObject();
                            td.WalkNamedTree(io, "Class", xdoc.Root, EcoTreeUtility.AttributesToXElements,
                                publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                            SaveAndTransform(xdoc, path, GetFileName(io) + ".xml", xsltfile_class);
                        }
                    }
                }
                // Then the VACDefinition-files.
                vacdefinitions = (from x in new EcoQuery<VACDefinition>(repo) { InPS = false }
                                  orderby x.Name
                                  select x);
                foreach (var d in vacdefinitions)
                {
                    XDocument xdoc = new XDocument(new XElement("contents"));
                    td.WalkNamedTree(d.AsIObject(), "VACDefinition", xdoc.Root, EcoTreeUtility.AttributesToXElements,
                            publishDocumentation.ObjectToXElementWithIndentation_AndDocumentation);
                    SaveAndTransform(xdoc, path, GetFileName(d.AsIObject()) + ".xml", xsltfile_vacdefinition);
                }
                DocumentationLogic.PublishDocImagesTo(path);

                // Reached only when every step above succeeded, so a failed publish does not store
                // the path.
                global::Modlr.Logic.ModlrSettings.SetSetting("DocPublishPath", path);
                global::Modlr.Logic.ModlrSettings.SaveSettings();
            }
            catch (System.Exception ex)
            {
                // Any exception stops the remaining steps; files already written stay in the
                // directory.
                ExceptionDialog.Show(ex);
            }
        }

        /// <summary>
        /// The intermediate XML is kept beside the page. For example, filename "index.xml" with
        /// XSLT_index.xslt gives path/index.xml and path/index.htm.
        /// </summary>
        private static void SaveAndTransform(XDocument xdoc, string path, string filename, string xsltfile)
        {
            xdoc.Save(path + "/" + filename);
            ProduceHtmlResult(
                path + "/" + filename,
                path + "/" + xsltfile,
                path + "/" + System.IO.Path.GetFileNameWithoutExtension(filename) + ".htm");
        }

        /// <summary>
        /// Ensure a file with the given name exists in
        /// the given path.
        /// </summary>
        /// <param name="path">Directory path</param>
        /// <param name="xsltfile">File name</param>
        private static void EnsureXslt(string path, string xsltfile)
        {
            // The embedded resource name is the namespace-based prefix, then ".xslt.", then the
            // file name, for example "Eco.Documtr.Edit.Html.xslt.style.css".
            FileInfo fi = new FileInfo(path + "/" + xsltfile) ; // might not exist
            if(!fi.Exists)
            {
                Stream x = typeof(PublishDocumentation).Assembly.
                    GetManifestResourceStream("Eco.Documtr.Edit.Html.xslt." + xsltfile); // "xslt" ska vara rätt case!
                FileStream o = fi.OpenWrite();
                #region stream copy loop
                // parse from beginning to end and write 4K buffer at a time until stream is done.
                int buffersize = 4096;
                byte[] buffer = new byte[buffersize];  // allocate a byte buffer
                int bytesRead;
                // Read returns 0 only at end of stream, and a short read writes just the bytes
                // actually read.
                while ((bytesRead = x.Read(buffer, 0, buffersize)) > 0) // read from file into buffer
                {
                    o.Write(buffer, 0, bytesRead); // write it back out
                }
                #endregion
                // close your streams
                o.Close();
                x.Close();
            }
        }

        /// <summary>
        /// Callback that WalkNamedTree calls for each object node. Objects with an id get a doc
        /// element plus kind-specific extras. Every object whose GetFileName is non-empty gets an
        /// href. The extra href added for association ends and attributes never clashes with the
        /// final one, because GetName returns "" for those kinds.
        /// </summary>
        public object ObjectToXElementWithIndentation_AndDocumentation(Eco.ObjectRepresentation.IObject io, object usercontext)
        {
            XElement elem = EcoTreeUtility.ObjectToXElementWithIndentation(io, usercontext) as XElement;
            string id = DocumentationLogic.GetIdFromObject(io.AsObject);
            if (id != null)
            {
                string doc = DocumentationLogic.GetExistingDocumentation(io, id);
                // The no-documentation marker becomes an empty doc element, so pages show nothing
                // instead of the marker.
                if (doc == DocumentationLogic._kNoDocFound) doc = "";
                // CDATA keeps the documentation markup intact inside the XML, and image references
                // are rewritten to the img/ folder.
                XElement xdoc = new XElement("doc", new XCData(DocumentationLogic.LocalizeImagePaths(doc, "img/")));
                elem.Add(xdoc);
                if (io.AsObject is AssociationEnd)
                {
                    // For example, an end named orders gets "orders (" followed by its
                    // multiplicity and ")".
                    XElement xmul = new XElement("modlrstring", new XText((io.AsObject as AssociationEnd).EffectiveName + " (" +
                        (io.AsObject as AssociationEnd).Multiplicity + ")"));
                    elem.Add(xmul);
                    // The link uses the same GetFileName as the class page loop, so it points to
                    // the page written for the participant class.
                    elem.Add(new XAttribute("href", GetFileName((io.AsObject as AssociationEnd).Participant)));
                }
                else if (io.AsObject is Method)
                {
                    XElement xmet = new XElement("modlrstring", new XText(global::Modlr.Logic.ModlrLogic.MethodText(io.AsObject as Method, true, true)));
                    elem.Add(xmet);
                }
                else if (io.AsObject is Attribute)
                {
                    XElement xatt = new XElement("modlrstring", new XText(global::Modlr.Logic.ModlrLogic.AttributeText(io.AsObject as Attribute)));
                    elem.Add(xatt);
                    // A link is added only when the attribute drives a state machine, and it
                    // targets the state diagram page named by GetName.
                    if((io.AsObject as Attribute).StateAttributeFor != null && (io.AsObject as Attribute).StateAttributeFor.StateMachine != null)
                    {
                        var sd = (io.AsObject as Attribute).StateAttributeFor.StateMachine.GetAttributeStateDiagram();
                        elem.Add(new XAttribute("href", GetFileName(sd)));
                    }
                }
                else if (io.AsObject is AbstractDiagram)
                {
                    if (_renderedImages != null) // only set when saving
                    {
                        // Diagrams are walked both for the index and for their own pages, so this
                        // keeps each diagram to one render per publish.
                        // The image is made in a function of its own, so this method also runs where WPF is missing (Mono).
                        if (!_renderedImages.ContainsKey(io.AsObject as AbstractDiagram))
                            RenderImage();
                        void RenderImage()
                        {
                            // The entry is recorded before rendering, so a diagram whose render
                            // yields nothing is not tried again in the same publish.
                            _renderedImages.Add(io.AsObject as AbstractDiagram, _path+"/diagramimages/" + id + ".jpg");
                            var rt = global::Modlr.Diagrams.ModlrDiagramWPF.RenderToTargetBitmap(io.AsObject as AbstractDiagram, global::Modlr.Logic.GA.Singleton.GetCurrentEcoSpace() as EcoModelLayerSpace_WithDiagrams);
                            if (rt != null)
                            {
                                var enc = new System.Windows.Media.Imaging.JpegBitmapEncoder();
                                // JPEG quality runs from 1 to 100, so 98 is close to the highest.
                                enc.QualityLevel = 98;
                                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(rt));
                                // CreateDirectory does nothing when the folder already exists, so
                                // calling it for every image is harmless.
                                Directory.CreateDirectory(_path + "/diagramimages");
                                using (Stream st = File.Create(_path + "/diagramimages/" + id + ".jpg"))
                                {
                                    enc.Save(st);
                                    st.Close();
                                }
                                GC.Collect();
                            }
                        }
                        // The image is referenced with a path relative to the HTML page.
                        XElement xmet = new XElement("modlrdiagram", new XText(@"diagramimages/" + id + ".jpg"));
                        elem.Add(xmet);
                    }
                }
            }
            // Kinds that GetName does not map, such as attributes and methods, return "" and get
            // no href here.
            string filename = GetFileName(io);
            if (filename != "") elem.Add(new XAttribute("href", filename));
            return elem;
        }

        /// <summary>
        /// For example, a Package named "Core Model" gives "Package_Core Model" from GetName, which
        /// MakeNameFileName turns into "package_core_model".
        /// </summary>
        private static string GetFileName(object o) // eg a classinstance, an eosobject, etc
        {
            string n = GetName(o);
            return MakeNameFileName(n);
        }

        /// <summary>
        /// IObject wrappers are unwrapped first, so model objects and their object representations
        /// map to the same name. A state diagram without an attribute, or any unlisted type, yields
        /// "".
        /// </summary>
        private static string GetName(object o)
        {
            if (o is IObject) o = (o as IObject).AsObject;
            if (o is Class) return (o as Class).RuntimeName;
            else if (o is PlacedClass) return (o as PlacedClass).LastKnownName;
            else if (o is Package) return @"Package_" + (o as Package).RuntimeName;
            else if (o is Diagram) return @"ClassDiagram_" + (o as Diagram).Name;
            else if (o is AttributeStateDiagram && (o as AttributeStateDiagram).Attribute != null) 
                return @"StateDiagram_" + (o as AttributeStateDiagram).Attribute.Owner.RuntimeName + "_" 
                    + (o as AttributeStateDiagram).Attribute.RuntimeName;
            else if (o is VACDiagram) return @"VACDiagram_" + (o as VACDiagram).Name;
            else if (o is VACDefinition) return @"VACDefinition_" + (o as VACDefinition).RuntimeName;
            else return "";
        }

        private static string MakeNameFileName(string p)
        {
            // Lowercasing comes first, then space, comma and backslash become underscores. For
            // example, "Ångström, A" becomes "ångström__a" and then "angstrom__a" after
            // RemoveDiacritics.
            string a = p.ToLower().Replace(" ", @"_").Replace(",", @"_").Replace(@"\", @"_");
            a = RemoveDiacritics(a);
            // Any other character that is invalid in file names on the running platform is also
            // replaced with an underscore.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                a = a.Replace(c, '_');
            }
            return a;
        }

        /// <summary>
        /// FormD splits accented letters into a base letter plus combining marks, and the marks are
        /// dropped, so "é" becomes "e". Letters without a canonical decomposition, such as "ø",
        /// pass through unchanged. The result is not normalized again.
        /// </summary>
        public static string RemoveDiacritics(string s)
        {
            String normalizedString = s.Normalize(NormalizationForm.FormD);

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < normalizedString.Length; i++)
            {
                Char c = normalizedString[i];
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) !=
                        System.Globalization.UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(c);
            }
            return stringBuilder.ToString();
        }

        public PublishDocumentation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding the component to the container means the container disposes it.
        /// </summary>
        public PublishDocumentation(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// The stylesheet is loaded and compiled again for every page, and Transform writes the
        /// result file at resultPathAndName.
        /// </summary>
        internal static void ProduceHtmlResult(string xmlinputfile, string xslPathAndName, string resultPathAndName)
        {
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xslPathAndName);
            xslt.Transform(xmlinputfile, resultPathAndName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three tree definitions come from the component's resource strings, and all three
        /// handles are bound to the same object space type name that Publish casts to for
        /// rendering.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishDocumentation));
            this.ecoTreeDefinitionHandle_Package = new EcoTreeDefinitionHandle();
            this.ecoTreeDefinitionHandle_Class = new EcoTreeDefinitionHandle();
            this.ecoTreeDefinitionHandle_Diagram = new EcoTreeDefinitionHandle();
            // 
            // ecoTreeDefinitionHandle_Package
            // 
            this.ecoTreeDefinitionHandle_Package.Definition = resources.GetString("ecoTreeDefinitionHandle_Package.Definition");
            this.ecoTreeDefinitionHandle_Package.EcoSpaceTypeName = "ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams";
            // 
            // ecoTreeDefinitionHandle_Class
            // 
            this.ecoTreeDefinitionHandle_Class.Definition = resources.GetString("ecoTreeDefinitionHandle_Class.Definition");
            this.ecoTreeDefinitionHandle_Class.EcoSpaceTypeName = "ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams";
            // 
            // ecoTreeDefinitionHandle_Diagram
            // 
            this.ecoTreeDefinitionHandle_Diagram.Definition = resources.GetString("ecoTreeDefinitionHandle_Diagram.Definition");
            this.ecoTreeDefinitionHandle_Diagram.EcoSpaceTypeName = "ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams";
        }
    }
}
