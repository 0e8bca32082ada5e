/*
 * Stores and loads HTML documentation for model and diagram elements in XML ".modlrdoc" files
 * under a Doc folder beside the loaded model, with one file per grouping element such as the
 * owning class. Only one file is held in the static fields at a time: lookups and writes compare
 * the wanted file id with the one loaded, saving and dropping the old file before loading another.
 * DoDocLines builds HTML table rows, one per element, with an editable cell whose id maps back to
 * the element through idmem. SetExistingDocumentation writes edited text back into the XML that is
 * held in memory. Image links are stored with a "###IMAGEPATH###" marker and turned into a local
 * file URL only for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.Modlr.ModelEditor;
using Modlr.Logic;
using System.IO;
using Eco.Handles;
using Eco.Handles.Design;
using ModlrDiagrams;
using Eco.ModelLayer;
using System.Xml.Linq;
using Eco.ObjectRepresentation;

namespace Eco.Documtr.Edit.Html
{
    public class DocumentationLogic
    {
        //*************************************************************************
        //*                 Documentation Access and IO
        //*************************************************************************
        public static string _kNoDocFound = "<div>-<i>NoDocumentationFound</i>-</div>";
        /// <summary>
        /// Root of the loaded documentation file, or null when none is loaded; edits live here
        /// until UpdateCurrentConsolidatedFile saves it.
        /// </summary>
        static private XElement _loadeddocfile = null;
        /// <summary>
        /// Id recorded by LoadConsolidatedFile and set to "" on close; lookups and writes compare
        /// against it to decide whether the loaded file must be swapped.
        /// </summary>
        static private string _loadeddocfileid;
        /// <summary>
        /// Path the loaded XML is saved back to; set on load and kept after close.
        /// </summary>
        static private string _filename = null;

        /// <summary>
        /// Returns the id of each supported model or diagram type, or null for any other object;
        /// diagram types expose it as Id, model-layer types as id.
        /// </summary>
        static public string GetIdFromObject(object obj)
        {
            if (obj is Eco.ModelLayer.Class) { Eco.ModelLayer.Class tobj = obj as Eco.ModelLayer.Class; return tobj.id; }
            else if (obj is Eco.ModelLayer.Feature) return (obj as Eco.ModelLayer.Feature).id;
            else if (obj is Eco.ModelLayer.AssociationEnd) return (obj as Eco.ModelLayer.AssociationEnd).id;
            else if (obj is Eco.ModelLayer.Package) return (obj as Eco.ModelLayer.Package).id;
            else if (obj is ModlrDiagrams.Diagram) return (obj as ModlrDiagrams.Diagram).Id;
            else if (obj is ModlrDiagrams.AttributeStateDiagram) return (obj as ModlrDiagrams.AttributeStateDiagram).Id;
            else if (obj is Eco.ModelLayer.Vertex) return (obj as Eco.ModelLayer.Vertex).id;
            else if (obj is Eco.ModelLayer.Transition) return (obj as Eco.ModelLayer.Transition).id;
            else if (obj is ModlrDiagrams.VACDefinition) return (obj as ModlrDiagrams.VACDefinition).id;
            else if (obj is ModlrDiagrams.VACDiagram) return (obj as ModlrDiagrams.VACDiagram).Id;
            else if (obj is ModlrDiagrams.VACStep) return (obj as ModlrDiagrams.VACStep).id;
            else return null;
        }
        /// <summary>
        /// Appends table rows for the element and, for classes, VAC definitions and state diagrams,
        /// its parts; each row's id is added to idmem, so reusing one idmem for the same element
        /// throws on the duplicate key.
        /// </summary>
        static public void DoDocLines(object obj, StringBuilder sb, Dictionary<string, object> idmem)
        {
            // Saves and drops the loaded file first, so edits made before this rebuild are written
            // to disk.
            CloseConsolidatedFile();
                
            if (obj is Eco.ModelLayer.Class)
            {
                Eco.ModelLayer.Class tEclipseClass = obj as Eco.ModelLayer.Class;
                DoOneDocLine(tEclipseClass, tEclipseClass.Name, tEclipseClass.id, sb, idmem);
                foreach (Eco.ModelLayer.Feature fe in tEclipseClass.Feature)
                {
                    // Attributes and methods use two passes so all attributes come before all
                    // methods, whatever their order in Feature.
                    if (fe is Eco.ModelLayer.Attribute) DoOneDocLine(fe, ModlrLogic.AttributeText(fe as Eco.ModelLayer.Attribute), (fe as Eco.ModelLayer.Attribute).id, sb, idmem);
                }
                foreach (Eco.ModelLayer.Feature fe in tEclipseClass.Feature)
                {
                    if (fe is Eco.ModelLayer.Method) DoOneDocLine(fe, ModlrLogic.MethodText(fe as Eco.ModelLayer.Method, true, true), (fe as Eco.ModelLayer.Method).id, sb, idmem);
                }
                foreach (Eco.ModelLayer.AssociationEnd tAssociationEnd in tEclipseClass.AssociationEnd)
                {
                    // Documents the far end of each association, labelled "role : type"; ends
                    // without an opposite end or participant are skipped.
                    if (tAssociationEnd.OtherEnd != null && tAssociationEnd.OtherEnd.Participant != null) DoOneDocLine(tAssociationEnd.OtherEnd, tAssociationEnd.OtherEnd.EffectiveName + " : " + tAssociationEnd.OtherEnd.Participant.Name, tAssociationEnd.OtherEnd.id, sb, idmem);
                }
            }
            else if (obj is Eco.ModelLayer.Package)
                DoOneDocLine(obj, (obj as Eco.ModelLayer.Package).Name, (obj as Eco.ModelLayer.Package).id, sb, idmem);
            else if (obj is ModlrDiagrams.VACDiagram)
                DoOneDocLine(obj, (obj as ModlrDiagrams.VACDiagram).Name, (obj as ModlrDiagrams.VACDiagram).Id, sb, idmem);
            else if (obj is ModlrDiagrams.VACDefinition)
            {
                DoOneDocLine(obj, (obj as ModlrDiagrams.VACDefinition).Name, (obj as ModlrDiagrams.VACDefinition).id, sb, idmem);
                foreach (VACStep tVACStep in (obj as ModlrDiagrams.VACDefinition).VACSteps)
                {
                    DoOneDocLine(tVACStep, tVACStep.Name, tVACStep.id, sb, idmem);
                }
            }
            else if (obj is ModlrDiagrams.Diagram)
                DoOneDocLine(obj, (obj as ModlrDiagrams.Diagram).Name, (obj as ModlrDiagrams.Diagram).Id, sb, idmem);
            else if (obj is ModlrDiagrams.AttributeStateDiagram)
            {
                // A state diagram with no attribute gives no rows; otherwise rows follow per
                // placed state, each followed by its outgoing transitions.
                if ((obj as ModlrDiagrams.AttributeStateDiagram).Attribute != null)
                {
                    DoOneDocLine(obj, (obj as ModlrDiagrams.AttributeStateDiagram).Attribute.Name, (obj as ModlrDiagrams.AttributeStateDiagram).Id, sb, idmem);
                    foreach (ModlrDiagrams.PlacedState tPlacedState in (obj as ModlrDiagrams.AttributeStateDiagram).PlacedState)
                    {
                        if (tPlacedState.Vertex != null)
                        {
                            DoOneDocLine(tPlacedState.Vertex, tPlacedState.Vertex.PresentationString, tPlacedState.Vertex.id, sb, idmem);
                            foreach (Eco.ModelLayer.Transition tTransition in tPlacedState.Vertex.Outgoing)
                            {
                                // Transitions with no target are skipped.
                                if (tTransition.Target != null) DoOneDocLine(tTransition, "Transition from " + tPlacedState.Vertex.PresentationString + " to " + tTransition.Target.PresentationString, tTransition.id, sb, idmem);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Saving must come before clearing, or pending edits in the loaded XML would be lost.
        /// </summary>
        static private void CloseConsolidatedFile()
        {
            UpdateCurrentConsolidatedFile();

            _loadeddocfile = null;
            _loadeddocfileid = "";
        }


        /// <summary>
        /// Emits one two-column row: the presentation text, then a cell whose id attribute is the
        /// element id and whose content is the documentation with image paths made local.
        /// </summary>
        static private void DoOneDocLine(object o, string presentation, string id, StringBuilder sb, Dictionary<string, object> idmem)
        {
            string doc = GetExistingDocumentation(o, id);  // a string named (for eventual history purposes) doc
            // Dictionary.Add throws if this id was already added to idmem.
            idmem.Add(id, o);
            
            sb.Append("<tr readonly='true'>");

            sb.Append("<td style='width:30%;' readonly='true' valign='top'>" + presentation + "</td>");
            
            sb.Append("<td id='" + id + "' bgcolor='White'>" + LocalizeImagePaths(doc, LocalHtmlImagePrefix) + "</td>");
            sb.Append("</tr>");
        }

        /// <summary>
        /// Replaces every marker with targetdir; DeLocalizeImagePaths does the reverse before
        /// storing, so saved files do not depend on the model's folder.
        /// </summary>
        static public string LocalizeImagePaths(string html, string targetdir)
        {
            return html.Replace("###IMAGEPATH###", targetdir);
        }
        static string DeLocalizeImagePaths(string html)
        {
            return html.Replace(LocalHtmlImagePrefix, "###IMAGEPATH###");
        }
        static public string LocalHtmlImagePrefix
        {
            get { return "file:///" + System.IO.Path.Combine(Dir, "img").Replace('\\', '/') + "/"; }
        }

        static public string Dir
        {
            get { return ModlrLogic.GetLoadedFilePath() + "/Doc/"; }
        }

        /// <summary>
        /// Looks first for a doc element with this id in the grouping file, then for the
        /// "EcoModeler.Documentation" tagged value wrapped in a div, and otherwise returns
        /// _kNoDocFound; any exception is shown in a dialog and also yields _kNoDocFound.
        /// </summary>
        static public string GetExistingDocumentation(object o, string id)
        {
            try
            {
                // Swaps files when the element belongs to a different grouping than the one
                // loaded.
                if (ConsolidatedFileId(o, id) != _loadeddocfileid)
                    CloseConsolidatedFile();

                //**** first we deal with the file on  disk
                if (_loadeddocfile == null)
                {
                    LoadConsolidatedFile(o, id);
                }
                if (_loadeddocfile != null)
                {
                    // If several doc elements share the id, only the first is returned.
                    var alldocs = _loadeddocfile.Descendants("doc").Where(doc => doc.Attribute("id").Value == id).Select(doc => doc.Value);
                    if (alldocs.Count() > 0)
                        return alldocs.First();
                }
                //**** and now the file from the model
                if (o is IObject)
                    o = (o as IObject).AsObject;

                if (o is ModelElement)
                {
                    string tValue = (o as ModelElement).GetTaggedValue("EcoModeler.Documentation");
                    if (tValue != null && tValue != "")
                        return "<div>" + tValue + "</div>";
                }
             }
            catch (Exception Ex)
            {
                ExceptionDialog.Show(Ex);
            }
            return _kNoDocFound;
        }

        /// <summary>
        /// Loads Dir + grouping id + ".modlrdoc", or starts an empty "root" element if no such file
        /// exists; nothing is written until the file is saved.
        /// </summary>
        static void LoadConsolidatedFile(object o, string id)
        {
            string lId = ConsolidatedFileId(o, id);
 
            string tDir = GetDirectory(o);
            string path = tDir + lId + ".modlrdoc";
            if (File.Exists(path))
                _loadeddocfile = XElement.Load(path);
            else
                _loadeddocfile = new XElement("root");
            _filename = path;
            _loadeddocfileid = id;
        }

        
        /// <summary>
        /// Writes the whole loaded XML to _filename, replacing the file; does nothing when no file
        /// is loaded.
        /// </summary>
        static internal void UpdateCurrentConsolidatedFile()
        {
            if (_loadeddocfile != null)
            {
                _loadeddocfile.Save(_filename);
            }

        }
        
        /// <summary>
        /// Updates or adds the doc element for id in memory only; the text reaches disk when the
        /// file is next saved or closed.
        /// </summary>
        static public void SetExistingDocumentation(object o, string id, string text)
        {
            try
            {
                // Here the raw element id is compared, and GetExistingDocumentation is called only
                // for its side effect of loading the matching file.
                if (id != _loadeddocfileid)
                {
                    CloseConsolidatedFile();
                    GetExistingDocumentation(o, id);
                }

                if (text == null) text = "";
                // Text equal to the no-documentation marker, ignoring case, is not stored, so
                // saving an untouched empty cell adds no entry.
                if ((_loadeddocfile != null) && (text.ToUpper() != _kNoDocFound.ToUpper()))
                {
                    text = DeLocalizeImagePaths(text);
                    // The first doc element with this id is overwritten; if none exists a new one
                    // is appended to the root.
                    var alldocs = _loadeddocfile.Descendants("doc").Where(doc => doc.Attribute("id").Value == id);
                    if (alldocs.Count() > 0)
                        alldocs.First().Value = text;
                    else
                    {
                        _loadeddocfile.Add(new XElement("doc", text, new XAttribute("id", id)));
                    }
                }

            }
            catch (Exception Ex)
            {
                ExceptionDialog.Show(Ex);
            }
        }

        /// <summary>
        /// Picks which file an element's documentation lives in: features under their owning class
        /// id, association ends under the participant's id, vertices via their owner, transitions
        /// via their source, regions via their state machine or owner; anything else uses partid.
        /// </summary>
        static public string ConsolidatedFileId(object obj, string partid)
        {
            if (obj is IObject)
                obj = (obj as IObject).AsObject;

            // Deleted Eco objects map to "", giving a file named ".modlrdoc".
            if (obj is IEcoObject && (obj as IEcoObject).AsIObject().Deleted)
                return "";
            if (obj is Feature)
            {
                if ((obj as Feature).GetOwner() is Eco.ModelLayer.Class)
                    return ((obj as Feature).GetOwner() as Eco.ModelLayer.Class).id;
                if ((obj as Feature).GetOwner() is Eco.ModelLayer.Class)
                    return ((obj as Feature).GetOwner() as Eco.ModelLayer.Class).id;
            }
            else if (obj is AssociationEnd)
            {
                return (obj as AssociationEnd).Participant.id;
            }
            else if (obj is Vertex)
            {
                return ConsolidatedFileId((obj as Vertex).GetOwner(), partid);
            }
            else if (obj is Transition)
            {
                return ConsolidatedFileId((obj as Transition).Source, partid);
            }
            else if (obj is Region)
            {
                if ((obj as Region).StateMachine != null)
                    return (obj as Region).StateMachine.id;
                return ConsolidatedFileId((obj as Region).GetOwner(), partid);
            }

            return partid;
        }

        /// <summary>
        /// Returns Dir and creates that folder if it is missing, so a later save has somewhere to
        /// write.
        /// </summary>
        static public string GetDirectory(object o)
        {
            String dir = Dir;

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Copies every file in Doc/img to path/img, creating that folder and overwriting files
        /// with the same name.
        /// </summary>
        static internal void PublishDocImagesTo(string path)
        {
            string outpath = path + "/img";
            Directory.CreateDirectory(outpath);


            if (Directory.Exists(Dir + "/img"))
            {
                String[] paths = Directory.GetFiles(Dir + "/img");
                foreach (String p in paths)
                {
                    File.Copy(p, outpath + "/" + Path.GetFileName(p), true);
                }
            }
        }

        /// <summary>
        /// Writes one element's documentation, with local image paths, as a full HTML page to a
        /// fixed temp file and hands its name back through tempFileName; each call overwrites the
        /// same file.
        /// </summary>
        static public void SingleItemDocumentationDisplay(object aObjectWithDocument, ref string tempFileName)
        {
            string id = GetIdFromObject(aObjectWithDocument);
            string s = LocalizeImagePaths(GetExistingDocumentation(aObjectWithDocument, id), LocalHtmlImagePrefix);
            tempFileName = Path.GetTempPath() + "ModlrDocTempDisplay.htm";

            TextWriter tw = new StreamWriter(tempFileName);
            tw.Write("<html><body>" + s + "</body></html>");
            tw.Close();
        }

    }
}
