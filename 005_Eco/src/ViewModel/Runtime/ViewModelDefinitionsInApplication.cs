/*
 * Keeps a static registry of view model creators, action runtimes and report XML, with one
 * definition set per EcoSpace type and a shared set for a null type. Init finds the assemblies
 * that hold the model's classes and loads their embedded .spans, .actions and .report resources,
 * while ExternalInit installs definitions the caller supplies instead. Lookup methods first call
 * EnsureInitiated, which can run Init itself by reflecting on a public static GetTypeSystemService
 * method of the EcoSpace type. When dynamic view models are switched on, a lookup reloads a
 * registered view model from a .spans file on disk whenever that file's write time moves forward.
 * All of this state lives in static fields shared across the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eco.UmlRt;
using Eco.Services;
using System.Reflection;
using Eco.ObjectRepresentation;
using Eco.Actions.Runtime;
using Eco.Handles;
using System.Xml.Linq;
using Eco.Support;
using System.ComponentModel;
using Eco.Exceptions;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelDefinitionsInApplication
    {
        /// <summary>
        /// Set only by InitDynamicViewModels and read only when a view model is rebuilt from disk,
        /// so reloaded view models use this service and not the one of the EcoSpace type they are
        /// stored under.
        /// </summary>
        static ITypeSystemService _TypeSystemServiceToUseOnlyByDynamicViewModelCreate;
        /// <summary>
        /// Used when no EcoSpace type is given; Dictionary keys cannot be null, so the null case is
        /// kept out of the dictionary.
        /// </summary>
        static ViewModelDefinitionPerEcoType _viewModelDefinitionPerESPNull = new ViewModelDefinitionPerEcoType();
        static Dictionary<Type, ViewModelDefinitionPerEcoType> _listOfViewModelDefinitionPerESP = new Dictionary<Type, ViewModelDefinitionPerEcoType>();
        /// <summary>
        /// Returns the existing set or creates and registers an empty, uninitiated one, so callers
        /// never get null back; asking for any type therefore adds an entry as a side effect.
        /// </summary>
        static ViewModelDefinitionPerEcoType GetViewModelDefinitionPerEcoType(Type esp)
        {
            if (esp == null)
                return _viewModelDefinitionPerESPNull;
            if (_listOfViewModelDefinitionPerESP.ContainsKey(esp))
                return _listOfViewModelDefinitionPerESP[esp];
            ViewModelDefinitionPerEcoType NewOne = new ViewModelDefinitionPerEcoType();
            _listOfViewModelDefinitionPerESP.Add(esp, NewOne);
            return NewOne;
        }

        /// <summary>
        /// Stays null until Init finds an .actions resource, or until ExternalInit or
        /// ExternalLoadOfActions sets it.
        /// </summary>
        public static ActionsRuntime GetActionsRuntime(Type ecospaceType)
        {
            return GetViewModelDefinitionPerEcoType(ecospaceType).ActionsRuntime;
        }
        public static ActionsRuntime GetActionsRuntime()
        {
            return GetActionsRuntime(null);
        }

        /// <summary>
        /// For a null type nothing can be found by reflection, so Init(esp) must have run first or
        /// the exception below is thrown.
        /// </summary>
        protected static void EnsureInitiated(Type EcoSpaceType)
        {
            if (!GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated)
            {                
                if (EcoSpaceType != null)
                {
                    // FlattenHierarchy lets a public static method declared on a base EcoSpace
                    // class be found from a derived type.
                    MethodInfo mi = EcoSpaceType.GetMethod("GetTypeSystemService", BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.Public);
                    if (mi == null)
                        throw new EcoException(Eco.Handles.HandlesStringRes.sGetTypeSystemServiceMissing(EcoSpaceType.ToString()));
                    // The "as" cast turns a wrong return type into null, which the next check
                    // reports.
                    ITypeSystemService tss = mi.Invoke(null, null) as ITypeSystemService;                                        
                    if (tss == null)
                        throw new EcoException(Eco.Handles.HandlesStringRes.sNotATypeSystemProvider(EcoSpaceType.ToString()));
                    Init(EcoSpaceType, tss.StaticEcoServices);
                }

                // Checked again because Init returns without setting the flag when the provider it
                // gets is null, and a null type skips Init entirely.
                if (!GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated)
                    throw new Exception("You must execute ViewModelDefinitionsInApplication.Init(ecoserviceprovider) before calling this");
            }
        }

        public static ViewModelRTCreator ViewModelFromName(string name)
        {
            return ViewModelFromName(name, (EcoSpace)null);
        }

        public static ViewModelRTCreator ViewModelFromName(string name, EcoSpace es)
        {
            Type EcoSpaceType = null;
            if (es != null)
                EcoSpaceType = es.GetType();
            return ViewModelFromName(name, EcoSpaceType);
        }
        /// <summary>
        /// Returns null for unknown names; a disk reload is only tried for names already
        /// registered, so a new .spans file alone never adds a view model.
        /// </summary>
        public static ViewModelRTCreator ViewModelFromName(string name, Type EcoSpaceType)
        {
            EnsureInitiated(EcoSpaceType);
            if (GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators.ContainsKey(name))
            {
                // Runs before the fetch so the caller receives the creator rebuilt from a changed
                // file.
                CheckAndUpdateDynamicViewModel(name, EcoSpaceType);
                return GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators[name];
            }
            return null;
        }

        /// <summary>
        /// Returns the stored report XML text for the name, or null when no report of that name was
        /// loaded.
        /// </summary>
        public static string ReportXmlDefFromName(string name, Type EcoSpaceType)
        {
            EnsureInitiated(EcoSpaceType);
            if (GetViewModelDefinitionPerEcoType(EcoSpaceType).ReportsByNameDictionary.ContainsKey(name))
            {
                CheckAndUpdateDynamicViewModel(name, EcoSpaceType);
                return GetViewModelDefinitionPerEcoType(EcoSpaceType).ReportsByNameDictionary[name];
            }
            return null;
        }

        public static bool DynamicViewModels { get; protected set; }
        public static string DynamicViewModelPath { get; protected set; }
        /// <summary>
        /// Switches disk reloads on for every EcoSpace type; a relative path is resolved against
        /// the current directory on each lookup, not at this call.
        /// </summary>
        public static void InitDynamicViewModels(ITypeSystemService tss, string dynamicViewModelPath)
        {
            _TypeSystemServiceToUseOnlyByDynamicViewModelCreate = tss;
            DynamicViewModelPath = dynamicViewModelPath;
            DynamicViewModels = true;
        }
        /// <summary>
        /// Last write time seen per view model name; keyed by name only, so it is shared by all
        /// EcoSpace types.
        /// </summary>
        static Dictionary<string, DateTime> _listOfDynamicViewModelTimeStamps = new Dictionary<string, DateTime>();
        /// <summary>
        /// The first lookup of a name whose file exists always rebuilds, because no time is stored
        /// yet, and replaces the embedded definition. After that it rebuilds only on a later write
        /// time: stored 10:00 and file 10:05 stores 10:05 and rebuilds, while an unchanged file
        /// keeps the cached creator.
        /// </summary>
        static private void CheckAndUpdateDynamicViewModel(string name, Type EcoSpaceType)
        {
            if (DynamicViewModels)
            {
                string dynamicViewModelPath = DynamicViewModelPath;
                if (!Path.IsPathRooted(dynamicViewModelPath))
                    dynamicViewModelPath = Path.Combine(Directory.GetCurrentDirectory(), dynamicViewModelPath);
                // After the combine with the rooted current directory this holds, so the branch
                // runs whenever dynamic view models are on.
                if (Path.IsPathRooted(dynamicViewModelPath))
                {
                    // A view model named Order is read from Order.spans inside the resolved
                    // folder.
                    string filename = Path.Combine(dynamicViewModelPath, name + ".spans");
                    if (File.Exists(filename))
                    {
                        bool CreateNewViewModel;
                        DateTime FileChanged = File.GetLastWriteTime(filename);
                        if (_listOfDynamicViewModelTimeStamps.ContainsKey(name))
                        {
                            if (FileChanged <= _listOfDynamicViewModelTimeStamps[name])
                                CreateNewViewModel = false;
                            else
                            {
                                _listOfDynamicViewModelTimeStamps[name] = FileChanged;
                                CreateNewViewModel = true;
                            }
                        }
                        else
                        {
                            _listOfDynamicViewModelTimeStamps.Add(name, FileChanged);
                            CreateNewViewModel = true;
                        }

                        if (CreateNewViewModel)
                        {
                            // The new time is stored before loading, so if loading or building
                            // throws, the same file is not tried again until its write time
                            // changes.
                            XDocument doc = XDocument.Load(filename);
                            ViewModelRTCreator create = new ViewModelRTCreator(doc, _TypeSystemServiceToUseOnlyByDynamicViewModelCreate);
                            GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators[name] = create;
                        }
                    }
                }
            }
        }

        public static List<string> ViewModelsFromClass(IClass umlClass, EcoSpace EcoSpace)
        {
            Type EcoSpaceType = null;
            if (EcoSpace != null)
                EcoSpaceType = EcoSpace.GetType();
            return ViewModelsFromClass(umlClass, EcoSpaceType);
        }
        /// <summary>
        /// Gets all ViewModels for a special class, the list of strings returned will be the name of all viewmodels for with this class as root
        /// </summary>
        public static List<string> ViewModelsFromClass(IClass umlClass)
        {
            return ViewModelsFromClass(umlClass, (Type)null);
        }

        /// <summary>
        /// Walks from the class up through its superclasses collecting names, then returns each
        /// registered view model whose root type name matches any of them, so view models rooted on
        /// a base class are included. Matching is by plain name, and the order follows dictionary
        /// enumeration.
        /// </summary>
        public static List<string> ViewModelsFromClass(IClass umlClass, Type EcoSpaceType)
        {
            EnsureInitiated(EcoSpaceType);
            List<string> ret = new List<string>();

            List<string> ClassHierarchy = new List<string>();

            while (umlClass != null)
            {
                ClassHierarchy.Add(umlClass.Name);
                umlClass = umlClass.SuperClass;
            }

            foreach (var item in GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators)
            {
                if (ClassHierarchy.IndexOf(item.Value.GetViewModelTypeName()) > -1)
                    ret.Add(item.Key);
            }

            return ret;
        }

        public static bool HasViewModel(string name)
        {
            return HasViewModel(name, null);
        }
        /// <summary>
        /// Only checks registration; it does not trigger a disk reload.
        /// </summary>
        public static bool HasViewModel(string name, Type EcoSpaceType)
        {
            EnsureInitiated(EcoSpaceType);
            return GetViewModelDefinitionPerEcoType(EcoSpaceType).ListOfViewModelRTCreators.ContainsKey(name);
        }

        public static void ExternalInit(Type EcoSpaceType, IEcoServiceProvider esp, Dictionary<string, ViewModelRTCreator> ViewModelRTCreators)
        {
            ExternalInit(EcoSpaceType, esp, ViewModelRTCreators, null, null);
        }

        /// <summary>
        /// Marks the set initiated before filling it, so later Init calls for this type return
        /// early and embedded resources are never scanned. View models and actions are replaced
        /// wholesale; existing reports are kept when no report dictionary is passed, and a passed
        /// dictionary is stored as given, not copied.
        /// </summary>
        public static void ExternalInit(Type EcoSpaceType, IEcoServiceProvider esp, Dictionary<string, ViewModelRTCreator> ViewModelRTCreators, ActionsRTCreator actionsrtcreate, Dictionary<string, string> reportNamesAndXml)
        {

            ViewModelDefinitionPerEcoType vmdef = GetViewModelDefinitionPerEcoType(EcoSpaceType);
            vmdef.IsInitiated = true;
            vmdef.ListOfViewModelRTCreators.Clear();
            vmdef.ActionsRuntime = null;            

            foreach (KeyValuePair<string, ViewModelRTCreator> item in ViewModelRTCreators)
                vmdef.ListOfViewModelRTCreators.Add(item.Key, item.Value);
            if (actionsrtcreate != null)
                vmdef.ActionsRuntime = actionsrtcreate.Iterate();
            if (reportNamesAndXml != null)
                vmdef.ReportsByNameDictionary = reportNamesAndXml;
        }

        /// <summary>
        /// Clearing the flag makes Init rescan; Init empties the view model list but keeps the
        /// existing action runtime and reports, merging actions into it and replacing reports by
        /// name. With a null provider the flag stays false.
        /// </summary>
        public static void ForceReInit(Type EcoSpaceType, IEcoServiceProvider esp)
        {
            GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated = false;
            Init(EcoSpaceType, esp);
        }

        /// <summary>
        /// The EcoSpace itself is passed on as the service provider.
        /// </summary>
        public static void Init(EcoSpace es)
        {
            Type EcoSpaceType = null;
            if (es != null)
                EcoSpaceType = es.GetType();
            Init(EcoSpaceType, es);
        }

        public static void Init(IEcoServiceProvider esp)
        {
            Init(null, esp);
        }

        public static bool IsInitiated(Type ecoSpaceType)
        {
            ViewModelDefinitionPerEcoType vmdef = GetViewModelDefinitionPerEcoType(ecoSpaceType);
            return vmdef.IsInitiated;
        }

        /// <summary>
        /// Does nothing for a null provider or an already initiated set.
        /// </summary>
        public static void Init(Type EcoSpaceType, IEcoServiceProvider esp)
        {
            if (esp == null)
                return;

            ViewModelDefinitionPerEcoType vmdef = GetViewModelDefinitionPerEcoType(EcoSpaceType);
            if (vmdef.IsInitiated)
                return;
            
            vmdef.ListOfViewModelRTCreators.Clear();

            List<Assembly> AssemblyForClasses = new List<Assembly>();
            // Each non-empty package contributes the assembly of its first class, so a package is
            // taken to live in one assembly; the list check scans each assembly only once.
            foreach (IPackage item in esp.GetEcoService<ITypeSystemService>().TypeSystem.AllPackages)
            {
                if (item.Classes.Count > 0)
                {
                    Assembly ApplicableAssembly = (item.Classes[0]).ObjectType.Assembly;
                    if (AssemblyForClasses.IndexOf(ApplicableAssembly) == -1)
                        AssemblyForClasses.Add(ApplicableAssembly);
                }
            }

            foreach (Assembly assembly in AssemblyForClasses)
            {
                Assembly ass = assembly;
                string[] resources = ass.GetManifestResourceNames();
                foreach (string item in resources)
                {
                    // The suffix test lower-cases the resource name, so .SPANS and .Spans also
                    // match.
                    bool spans = item.ToLower().EndsWith(".spans");
                    bool actions = item.ToLower().EndsWith(".actions");
                    bool report = item.ToLower().EndsWith(".report");

                    if (spans || actions || report)
                    {
                        StreamReader sr = new StreamReader(ass.GetManifestResourceStream(item));
                        XDocument doc = XDocument.Load(sr);
                        
                        if (spans)
                        {
                            ViewModelRTCreator create = new ViewModelRTCreator(doc, esp.GetEcoService<ITypeSystemService>());
                            string csName = create.GetViewModelName();
                            // View models without a name are skipped; with duplicate names the
                            // first one loaded is kept, unlike reports, where the last one wins.
                            if (csName != "")
                            {
                                if (!vmdef.ListOfViewModelRTCreators.ContainsKey(csName))
                                    vmdef.ListOfViewModelRTCreators.Add(csName, create);
                            }
                        }

                        if (actions)
                        {
                            ActionsRTCreator acts = new ActionsRTCreator(doc);
                            // The first actions resource becomes the runtime and each later one is
                            // merged into it, so the result depends on assembly and resource
                            // order.
                            if (vmdef.ActionsRuntime == null)
                                vmdef.ActionsRuntime = acts.Iterate();
                            else
                                vmdef.ActionsRuntime.Merge(acts.Iterate());
                        }

                        if (report)
                        {
                            // Only documents whose root is Report with a Name attribute are kept,
                            // and the whole document text is stored under that name.
                            if (doc.Root != null && doc.Root.Name == "Report" && doc.Root.Attribute("Name") != null)
                            {
                                vmdef.AddOrReplaceReportDefinition(doc.Root.Attribute("Name").Value, doc.ToString());
                            }

                        }                        

                    }

                }
            }

            // Set only after every resource has loaded; if one throws, the flag stays false, and
            // the next Init clears the partly filled list and retries.
            vmdef.IsInitiated = true;
        }

        public static void ExternalLoadOfActions(string actioncontentxml)
        {
            ExternalLoadOfActions(null, actioncontentxml);
        }
        /// <summary>
        /// Replaces the action runtime rather than merging and leaves the initiated flag alone.
        /// </summary>
        public static void ExternalLoadOfActions(Type EcoSpaceType, string actioncontentxml)
        {
            ActionsRTCreator acts = ActionsRTCreator.LoadFromXmlString(actioncontentxml);
            GetViewModelDefinitionPerEcoType(EcoSpaceType).ActionsRuntime = acts.Iterate();
        }

        public static ViewModelRTCreator ViewModelInDesignTime(string ViewModelName, string EcoSpaceTypeName, ISite site)
        {
            // Returns null when the type name cannot be resolved through the designer site as an
            // EcoSpaceBase type.
            Type EcoSpaceType = TypeSupport.ResolveType(EcoSpaceTypeName, site, typeof(EcoSpaceBase));
            if (EcoSpaceType == null)
                return null;

            return ViewModelInDesignTime(ViewModelName, EcoSpaceType);
        }

        /// <summary>
        /// The finally block clears the flag so the next call scans the resources again, even when
        /// the lookup throws. With a null type it returns null, yet the finally still clears the
        /// shared null-type set's flag.
        /// </summary>
        public static ViewModelRTCreator ViewModelInDesignTime(string ViewModelName, Type EcoSpaceType)
        {
            try
            {
                if (EcoSpaceType == null)
                    return null;
                MethodInfo mi = EcoSpaceType.GetMethod("GetTypeSystemService", BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.Public);
                if (mi == null)
                    throw new EcoException(Eco.Handles.HandlesStringRes.sGetTypeSystemServiceMissing(EcoSpaceType.ToString()));
                ITypeSystemService tss = mi.Invoke(null, null) as ITypeSystemService;
                if (tss == null)
                    throw new EcoException(Eco.Handles.HandlesStringRes.sNotATypeSystemProvider(EcoSpaceType.ToString()));
                Init(EcoSpaceType, tss.StaticEcoServices);
                return ViewModelFromName(ViewModelName, EcoSpaceType);
            }
            finally
            {
                //Reset IsInitiated
                GetViewModelDefinitionPerEcoType(EcoSpaceType).IsInitiated = false;
            }
        }

    }

    /// <summary>
    /// Adds no members and exposes the same static API under another class name.
    /// </summary>
    public class ViewDefinitionsInApplication : ViewModelDefinitionsInApplication
    {
    }

    /// <summary>
    /// Holds one EcoSpace type's state, which the outer class creates and fills.
    /// </summary>
    internal class ViewModelDefinitionPerEcoType
    {
        internal ActionsRuntime ActionsRuntime;
        internal Dictionary<string, ViewModelRTCreator> ListOfViewModelRTCreators = new Dictionary<string, ViewModelRTCreator>();
        internal bool IsInitiated = false;
        internal Dictionary<string, string> ReportsByNameDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Last write wins, so a later report with the same name replaces the earlier XML.
        /// </summary>
        internal void AddOrReplaceReportDefinition(string name, string reportasxml)
        {
            if (ReportsByNameDictionary.ContainsKey(name))
                ReportsByNameDictionary[name] = reportasxml;
            else
                ReportsByNameDictionary.Add(name, reportasxml);
        }
    }

}
