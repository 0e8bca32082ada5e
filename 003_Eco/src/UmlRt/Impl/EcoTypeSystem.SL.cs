using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;					// CultureInfo
using System.Threading;						// Thread
using System.Reflection;
using System.Reflection.Emit;

using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Support;
using Eco.UmlRt;
using Eco.Exceptions;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl {
	/// <summary>
	/// Represents a type system of an <see cref="IModel">model</see> and serves
	/// as a <see cref="ITypeFactory type factory" />.
	/// Shared class with methods implemented in .NET and methods in Silverlight version.
	/// </summary>
	public sealed class EcoTypeSystem : UmlRtElement, IEcoTypeSystem, IErrorLogger, IModelElement {
		private bool m_IsEcoified;
		private IEcoPredefinedTypes m_PreDefinedTypes;
		private string m_RegionDefinitions;
		private Dictionary<string, IClassifier> m_AllClassifiersByName = new Dictionary<string, IClassifier>();
		private Dictionary<string, IClass> m_AllClassesById = new Dictionary<string, IClass>();
		private Dictionary<string, object> m_AllClassifiersByShortName = new Dictionary<string, object>();
		private PackageCollection m_AllPackages = new PackageCollection();
		private readonly AssociationCollection m_Associations = new AssociationCollection();
		private readonly List<string> m_InitializationLog = new List<string>();
		private bool m_IsBrowsable = true;
		private readonly PackageCollection m_Packages = new PackageCollection();
		private readonly SimpleTypeCollection m_SimpleTypes = new SimpleTypeCollection();
		private ClassCollection m_TopSortedClasses = new ClassCollection();
		private Dictionary<Type, IClassifier> m_TypeIndex = new Dictionary<Type, IClassifier>();
		/// <summary>
		/// Creates a new type system.
		/// </summary>
		/// <param name="name">The name of the model.</param>
		/// <seealso cref="TypeSystem.Ecoify"/>
		public EcoTypeSystem(string name) : base(name) {
			m_PreDefinedTypes = new PredefinedTypes(this);
		}
		#region Overrides of Eco.UmlRt.Impl.UmlRtElement
		/// <summary>
		/// Gets the name of the UML class that is directly modeled by this
		/// class.
		/// </summary>
		protected override string GetUmlClassName()					
		{
			return "Model";
		}
		#endregion
		/// <summary>
		/// Records an initialization error in the <see cref="Type system" />.
		/// </summary>
		/// <param name="browsable">True if some reflection on the model is
		/// possible even with the error. False if no model consistency can be
		/// guaranteed in the presence of the error.</param>
		/// <param name="message">An error message. The message will be
		/// available, through <see cref="Errors (implicit on TypeSystem)">Errors</see>
		/// after the <see cref="Names">name dictionary</see> has been <see cref="Ecoify">
		/// ecoified</see>.</param>
		/// <seealso cref="Errors (implicit on TypeSystem)"/>
		/// <seealso cref="TypeSystem.IsRunnable"/>
		/// <seealso cref="TypeSystem.IsBrowsable"/>
		/// <seealso cref="TypeSystem.NonRunnableReason"/>
		/// <seealso cref="TypeSystem.Ecoify"/>
		public void InitializationError(bool browsable, string message) {
			// Browsability is only ever switched off. Every logged message, fatal or not, makes
			// the model non-runnable.
			if (!browsable)
				m_IsBrowsable = false;
			m_InitializationLog.Add(message);
		}
		/// <summary>
		/// Records an initialization error in
		/// the <see cref="Type system" />.
		/// </summary>
		/// <param name="browsable">True if some reflection on the model is possible even with the error.
		/// False if no model consistency can be guaranteed in the presence of the error.</param>
		/// <param name="message">An error message that may contain formatting and values to
		/// use in the message. The message will be available, through <see
		/// cref="Errors">Errors</see> after the <see cref="Names">name dictionary</see>
		/// has been <see cref="Ecoify">ecoified</see>. The format is as is used by e.g.
		/// <see cref="string.Format(IFormatProvider,string,object[])"/>.</param>
		/// <param name="args">The values to use in the message.</param>
		/// <seealso	cref="Errors (implicit on TypeSystem)"/>
		/// <seealso	cref="IsRunnable"/>
		/// <seealso	cref="IsBrowsable"/>
		/// <seealso	cref="NonRunnableReason"/>
		/// <seealso	cref="Ecoify"/>
		public void InitializationError(bool browsable, string message, params object[] args) {
			this.InitializationError(browsable, string.Format(CultureInfo.CurrentCulture, message, args));
		}
		/// <summary>
		/// Lookups before a successful Ecoify throw, and the error message carries the logged
		/// reasons when the model is not browsable.
		/// </summary>
		private void EnsureEcoified() {
			if (!m_IsEcoified) {
				string errorMsg = InterfacesStringRes.sModelNotEcoified;
				if (!IsBrowsable)
					errorMsg += System.Environment.NewLine + NonRunnableReason;
				throw new InvalidOperationException(errorMsg);
			}
		}
		/// <summary>
		/// Gets a <see cref="Class">class</see> by its <see cref="Class.Id">id</see>.
		/// <para>This method can only be used if the type system has been ecoified.</para>
		/// </summary>
		/// <param name="id">The Id of the class to retrieve.</param>
		public IClass GetClassById(string id) {
			IClass class_;
			m_AllClassesById.TryGetValue(id, out class_);
			return class_;
		}
		/// <summary>
		/// Returns a <see cref="Classifier">classifier</see> by name. If several classifiers
		/// exist with the same shortened name the returned value is undefined.
		/// <para>This method can only be used if the type system has been ecoified.</para>
		/// </summary>
		/// <param name="name">The name of the classifier to retrieve.</param>
		public IClassifier GetClassifierByName(string name) {
			EnsureEcoified();
			IClassifier fullNameRes;
			if (m_AllClassifiersByName.TryGetValue(name, out fullNameRes))
				// First we find by full name. If not found we look for the last element in the dotted name list
				return fullNameRes;
			else {
				object shortNameRes;
				if (m_AllClassifiersByShortName.TryGetValue(name, out shortNameRes))
					return shortNameRes as IClassifier;
				else
					return null;
			}
		}
		/// <summary>
		/// Gets the <see cref="IClassifier" /> that matches the given type.
		/// </summary>
		/// <param name="t">The class to match.</param>
		public IClassifier GetClassifierByType(Type t) {
			EnsureEcoified();
			// If the type is a generic ecoified collection we need to handle it to find the correct "simple" classifier
			if (t.IsGenericType && t.Name == typeof(IList<>).Name || t.Name == typeof(List<>).Name) {
				var typeArguments = t.GetGenericArguments();
				if(typeArguments.Length == 1)
				{
					var itemClassifier = GetClassifierByType(typeArguments[0]);
					if (itemClassifier != null) {
						return itemClassifier.CollectionType;
					}
				}

				return null;
			}
			IClassifier result;
			m_TypeIndex.TryGetValue(t, out result);
			// Simple types made after the index was built (by OCL, for example) are found in SimpleTypes.
			if (result == null)
				result = m_SimpleTypes[t];
			// Generated subclasses of modeled types are not in the index, so lookup climbs the
			// base types until a modeled type is found.
			if (result == null && t.GetInterface(typeof(IEcoObject).Name, false) != null) {
				return this.GetClassifierByType(t.BaseType);
			}
			// Except if the the type is inside either .net or silverlight assemblies (must not add those even if they have properties)
			if (result == null && !t.IsArray && !IsSystemAssemblyType(t)) {
				PropertyInfo[] properties = t.GetProperties();
				if (properties.Length > 0) {
					// This is an implicitly defined tuple type
					IClassifier tupleClassifier = new TupleType(t.Name, t, this, this.m_TypeIndex);
					return tupleClassifier;
				}
			}

			return result;
		}
		private bool IsSystemAssemblyType(Type t) {
			return (t.AssemblyQualifiedName != null && (t.AssemblyQualifiedName.Contains("PublicKeyToken=b77a5c561934e089") || t.AssemblyQualifiedName.Contains("PublicKeyToken=7cec85d7bea7798e"))); //Silverlight Runtime and .NET 4.0 token
		}
		/// <summary>
		/// Gets the <see cref="IClass" /> that matches the given type.
		/// </summary>
		/// <param name="t">The class to match.</param>
		public IClass GetClassByType(Type t) {
			return GetClassifierByType(t) as IClass;
		}
		/// <summary>
		/// Gets a bool value indicating whether the model can be regarded as safe.
		/// </summary>
		/// <remarks>
		/// <para>
		/// An <see cref="EcoTypeSystem.Ecoify">ecoified</see> model
		/// with no errors or exceptions is considered safe.
		/// </para>
		/// <para>
		/// If the model is not safe, some reflection on the model might (or might
		/// not) be possible, but it is not safe to create instances at all.
		/// </para>
		/// </remarks>
		/// <seealso cref="NonRunnableReason"/>
		/// <seealso cref="IsBrowsable"/>
		/// <seealso cref="EcoTypeSystem.Ecoify"/>
		public bool IsRunnable {
			get { return (m_InitializationLog.Count == 0); }
		}
		/// <summary>
		/// Gets a bool value indicating whether the model can be reflected on.
		/// </summary>
		/// <remarks>
		/// <para>
		/// An <see cref="EcoTypeSystem.Ecoify">ecoified</see> model
		/// with no errors or only errors that do not invalidate the browsing of
		/// the model, is considered browsable.
		/// </para>
		/// <para>
		/// A <see cref="IModelRepository.TypeSystem">model type system</see>
		/// that is found not browsable will not result in any object creators being created.
		/// </para>
		/// </remarks>
		/// <seealso cref="NonRunnableReason"/>
		/// <seealso cref="IsRunnable"/>
		/// <seealso cref="EcoTypeSystem.Ecoify"/>
		public bool IsBrowsable {
			get {
				return this.m_IsBrowsable;
			}
		}
		/// <summary>
		/// Gets a printable reason for any problems that might have occurred
		/// during ecoification either as it is or with lines separated by
		/// <see cref="Eco.Support.EcoSupport.NewLine"/>.
		/// </summary>
		/// <seealso cref="IsRunnable"/>
		/// <seealso cref="IsBrowsable"/>
		public string NonRunnableReason {
			get {
				return EcoSupport.StringsToLines(this.m_InitializationLog);
			}
		}
		/// <summary>
		/// Gets an array of errors recorded in the <see cref="Type system"/>.
		/// </summary>
		/// <returns>A list of error messages.</returns>
		/// <seealso cref="IsRunnable"/>
		/// <seealso cref="IsBrowsable"/>
		public string[] Errors {
			get {
				return m_InitializationLog.ToArray();
			}
		}
		/// <summary>
		/// Gets all the defined <see cref="Class">classes</see>.
		/// </summary>
		public ClassCollection TopSortedClasses {
			get {
				return m_TopSortedClasses;
			}
		}
		/// <summary>
		/// Gets all <see cref="Class">classes</see> defined in the model.
		/// </summary>
		/// <para>This method can only be used if the type system has been ecoified.</para>
		public IClassCollection AllClasses {
			get {
				EnsureEcoified();
				return m_TopSortedClasses;
			}
		}
		/// <summary>
		/// Gets all the <see cref="SimpleType">simple types</see>.
		/// </summary>
		public SimpleTypeCollection SimpleTypes {
			get {
				return m_SimpleTypes;
			}
		}
		/// <summary>
		/// Gets all <see cref="SimpleType">simple types</see> -- <see
		/// cref="PrimitiveType">primitve types</see>, <see
		/// cref="EnumerationType">enumeration types</see> as well as the extra simple
		/// types defined for the model at the <see cref="Package">package level</see>.
		/// <para>This method can only be used if the type system has been ecoified.</para>
		/// </summary>
		public IClassifierCollection AllDatatypes {
			get {
				EnsureEcoified();
				return m_SimpleTypes;
			}
		}
		/// <summary>
		/// Gets the top level <see cref="Association">association</see> objects.
		/// </summary>
		public AssociationCollection Associations {
			get {
				return m_Associations;
			}
		}
		/// <summary>
		/// Gets all <see cref="Association">associations</see> in the model, including those that are modeled as association objects.
		/// <para>This method can only be used if the type system has been ecoified.</para>
		/// </summary>
		public IAssociationCollection AllAssociations {
			get {
				return m_Associations;
			}
		}
		/// <summary>
		/// Gets the standard <see cref="IEcoPredefinedTypes" />.
		/// </summary>
		public IEcoPredefinedTypes PredefinedTypes {
			get {
				return m_PreDefinedTypes;
			}
		}
		/// <summary>
		/// Gets whether the <see cref="UmlRtRegionDefiner"/> should be used to
		/// automatically generated "default" regions for all states in a region.
		/// That enables an initial region to generate an <see cref="UmlRtRegionPainter"/>
		/// with <see cref="IStatePainter">state painters</see> for named states without explicitly
		/// defined logical and physical sizes.
		/// </summary>
		/// <seealso cref="TypeSystem.RegionDefinitions"/>
		public bool GenerateDefaultRegions {
			get { 
				return EcoTaggedValues.GenerateDefaultRegions.GetValue(TaggedValues, false);
			}
		}
		/// <summary>
		/// Gets a textual description of the layout of the state machine drawing (used if <see cref="TypeSystem.GenerateDefaultRegions"/>
		/// returns false).
		/// The description is semi-colon separated. Regions are separated by "r:". A state region element
		/// consist of a number of settings separated by commas. The order is significant. The following are
		/// available:
		/// <list type="bullet">
		/// <item>The name of the state.</item>
		/// <item>x: The logical horisontal center position. 0 = far left, 255 = far right.</item>
		/// <item>y: The logical vertical center position. 0 = at the top, 255 = at the bottom</item>
		/// <item>w: The logical width. 255=entire horisontal size of the region.</item>
		/// <item>h: The logical height. 255=entire vertical size of the region.</item>
		/// <item>xp: The physical horisontal center position.</item>
		/// <item>yp: The physical vertical center position.</item>
		/// <item>wp: The physical width.</item>
		/// <item>hp: The physical height.</item>
		/// <item>e: Effect when padding. N=do nothing</item>
		/// </list>
		/// The following constants are defined for the logical states:
		/// <list type="bullet">
		/// <item>up=4 (0,0,255,0)</item>
		/// <item>down=8 (0,255,255,0)</item>
		/// <item>left=1 (0, 0, 0, 255)</item>
		/// <item>right=2 (255, 0, 0, 255)</item>
		/// <item>top=5 (0, 0, 255, 255)</item>
		/// <item>bottom=12 (0, 255, 255,255)</item>
		/// <item>center=15 (128,128,0,0)</item>
		/// <item>whole=3 (0, 0, 255, 255)</item>
		/// <item>fullwidth=l/r (0,0,255, lognum)</item>
		/// <item>fullheight=t/b (0, 0, lognum, 255)</item>
		/// </list>
		/// </summary>
		/// <seealso cref="TypeSystem.GenerateDefaultRegions"/>
		public string RegionDefinitions {
			get {
				return m_RegionDefinitions;
			}
		}
		/// <summary>
		/// Gets whether strings should be initialized to null instead of "" for all classes that do not tag the class otherwise.
		/// </summary>
		public bool InitializeNullableStringsToNull { get; private set; }
		/// <summary>
		/// Gets the list of top level <see cref="Package">packages</see> in the model.
		/// </summary>
		public IPackageCollection Packages {
			get {
				return this.m_Packages;
			}
		}
		/// <summary>
		/// Gets all <see cref="Package">packages</see> in the model.
		/// </summary>
		public IPackageCollection AllPackages {
			get {
				return this.m_AllPackages;
			}
		}
		/// <summary>
		/// Adds a <see cref="Package">package</see> to the model's set of
		/// top level <see cref="TypeSystem.Packages">packages</see>.
		/// </summary>
		public void AddPackage(IPackage package)
		{
			// On a duplicate top-level package name, the first package is kept and a non-fatal
			// error is logged.
			if (m_Packages.GetItemByName(package.Name) == null)
				m_Packages.Add(package);
			else
				InitializationError(true, InterfacesStringRes.sMultiplePacakgesSameName(package.Name));
		}
		/// <summary>
		/// Adds a <see cref="Package">package</see> to the model's set of
		/// all  <see cref="TypeSystem.AllPackages">packages</see>.
		/// </summary>
		public void AddToAllPackages(IPackage package)
		{
			// A duplicate package name is silently ignored here.
			if (m_AllPackages.GetItemByName(package.Name) == null)
				m_AllPackages.Add(package);
		}
		#region checks
		/// <summary>
		/// Perform checks on the type system that we would like to verify before <see cref="Ecoify"/>
		/// touches it.
		/// </summary>
		/// <seealso cref="TypeSystem.Ecoify"/>
		/// <seealso cref="TypeSystem.PostEcoifySanityCheck"/>
		public void PreEcoifySanityCheck() {
			// An association end with no association is a fatal error, so the type system becomes
			// non-browsable.
			foreach (UmlClass class_ in this.m_TopSortedClasses) {
				foreach (IFeature feature in class_.Features)
					if (feature.FeatureType == FeatureType.AssociationEnd &&
						((IAssociationEnd)feature).Association == null) {
						this.InitializationError(false, InterfacesStringRes.sAssociationEndNotAssociation(class_.Name, feature.Name));
					}
			}
		}
		/// <summary>
		/// Perform checks on the type system that we would like to verify
		/// after <see cref="Ecoify"/> has been executed.
		/// </summary>
		/// <seealso cref="TypeSystem.Ecoify"/>
		/// <seealso cref="TypeSystem.PreEcoifySanityCheck"/>
		public void PostEcoifySanityCheck() {
			// Each loopback index must be below the feature count and used by at most one feature.
			// The array records which feature first claimed each slot, with -1 meaning free.
			foreach (IClass class_ in this.m_TopSortedClasses) {
				int count = class_.AllStructuralFeatures.Count;
				int[] loopbackIndexes = new int[count];
				for (int i = 0; i < count; i++)
					loopbackIndexes[i] = -1;
				foreach (IStructuralFeature structuralFeature in class_.AllStructuralFeatures) {
					int loopbackIndex = structuralFeature.LoopbackIndex;
					if (loopbackIndex != -1) {
						if (loopbackIndex >= count) {
							InitializationError(true, InterfacesStringRes.sInvalidLoopbackIndex(class_.Name,structuralFeature.Name,loopbackIndex, count));
							continue;
						}
						if (loopbackIndexes[loopbackIndex] == -1) {
							loopbackIndexes[loopbackIndex] = structuralFeature.IndexInAllStructuralFeatures;
							continue;
						}
						InitializationError(true, InterfacesStringRes.sConflictingLoopbackIndexes(structuralFeature.Name,class_.AllStructuralFeatures[loopbackIndexes[loopbackIndex]].Name,class_.Name, loopbackIndex));
					}
				}
			}
			foreach (IAssociation association in this.AllAssociations) {
				// An association needs two typed ends that point at each other, unless it is
				// tagged derived. A link class may not inherit from either end's type.
				if (association[0] == null || association[1] == null || association[0].Type_ == null || association[1].Type_ == null || ((association[0].OppositeEnd == null || association[1].OppositeEnd == null) && !UmlTaggedValues.Derived.GetValue(association.TaggedValues, false)))
					InitializationError(false, InterfacesStringRes.sNot2Ends(association.Name));
				else if (association.AssociationClass != null && (association.AssociationClass.IsA(association[0].Type_) || association.AssociationClass.IsA(association[1].Type_)))
					InitializationError(true, InterfacesStringRes.sLinkInherits(association.AssociationClass.Name));
			}
			// A feature declared in a subclass may not share a name with any structural feature
			// already inherited from its superclass.
			foreach (IClass class_ in this.m_TopSortedClasses) {
				if (class_.SuperClass != null) {
					foreach (IFeature feature in class_.Features) {
						if (class_.SuperClass.AllStructuralFeatures.GetItemByName(feature.Name) != null)
							InitializationError(false, InterfacesStringRes.sMemberNameCollision(class_.Name, feature.Name));
					}
				}
			}
		}
		#endregion
		private static bool EmbedAndNotMulti(IAssociationEnd ae) {
			return (ae.Multiplicity.IsSingle && (EcoTaggedValues.Embed.GetValue(ae.TaggedValues)));
		}
		private void AddClassifier(IClassifier classifier) {
			this.AddClassifier(classifier, true);
		}
		/// <summary>
		/// Full names must be unique, because Dictionary.Add throws on a duplicate. Ids are
		/// recorded only once, and the first class with a given id wins.
		/// </summary>
		private void AddClassifier(IClassifier classifier, bool addShortName) {
			string cName = classifier.Name;
			this.m_AllClassifiersByName.Add(cName, classifier);
			IClass class_ = classifier as IClass;
			if (class_ != null && !string.IsNullOrEmpty(class_.Id) && !m_AllClassesById.ContainsKey(class_.Id))
				m_AllClassesById.Add(class_.Id, class_);
			// The short name is the text after the last dot. For example, "Sales.Order" is also
			// found as "Order".
			if (addShortName && cName.IndexOf('.') != -1) {
				string shortName = cName.Substring(cName.LastIndexOf('.') + 1);
				InstallShortName(classifier, shortName);
			}
		}
		/// <summary>
		/// A short name claimed by two classifiers is replaced by a shared marker object.
		/// GetClassifierByName then returns null for it, because the marker is not an IClassifier.
		/// </summary>
		internal void InstallShortName(IClassifier classifier, string shortName) {
			if (this.m_AllClassifiersByShortName.ContainsKey(shortName))
				this.m_AllClassifiersByShortName[shortName] = C_AmbigousTypeMarker;
			else
				this.m_AllClassifiersByShortName.Add(shortName, classifier);
		}
		private static readonly object C_AmbigousTypeMarker = new object();
		private static char C_SpaceCharacter = ' ';
		/// <summary>
		/// This emits a runtime subclass of the superclass's object type, named after the link
		/// class. It has two constructors that pass their single argument on to the matching base
		/// constructor: a public one taking IEcoServiceProvider and a protected one taking
		/// IContent. The base type must define both, or GetConstructor yields null and emitting the
		/// call fails.
		/// </summary>
		private Type CreateNewLinkObjectType(UmlClass superclass, UmlClass linkClass) {
			// One dynamic assembly and module is created lazily and reused for all link types of
			// this type system. Type names inside that module must therefore be unique.
			if (this.assemblyName == null) {
				this.assemblyName = new AssemblyName();
				this.assemblyName.Name = "tmpAssembly";
				this.assemblyBuilder = Thread.GetDomain().DefineDynamicAssembly(this.assemblyName, AssemblyBuilderAccess.Run);
				this.moduleBuilder = this.assemblyBuilder.DefineDynamicModule("tmpModule");
			}
			TypeBuilder typeBuilder = this.moduleBuilder.DefineType(linkClass.Name, TypeAttributes.Public);
			Type s = superclass.ObjectType;
			typeBuilder.SetParent(s);
			Type[] param = { typeof(IEcoServiceProvider) };
			ConstructorBuilder constructBuilder = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, param);
			ILGenerator generator = constructBuilder.GetILGenerator();
			generator.Emit(OpCodes.Ldarg_0);
			generator.Emit(OpCodes.Ldarg_1);
			generator.Emit(OpCodes.Call, s.GetConstructor(param));
			generator.Emit(OpCodes.Ret);
			param = new Type[] { typeof(IContent) };
			constructBuilder = typeBuilder.DefineConstructor(MethodAttributes.Family, CallingConventions.Standard, param);
			generator = constructBuilder.GetILGenerator();
			generator.Emit(OpCodes.Ldarg_0);
			generator.Emit(OpCodes.Ldarg_1);
			generator.Emit(OpCodes.Call, s.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, param, null));
			generator.Emit(OpCodes.Ret);
			Type result = typeBuilder.CreateType();
			return result;
		}
		private AssemblyName assemblyName = null;
		private AssemblyBuilder assemblyBuilder = null;
		private ModuleBuilder moduleBuilder = null;
		/// <summary>
		/// Will trigger semantic checking and the main part of the initialization
		/// of this type system (from information in the model).
		///
		/// <para>
		/// Some part of the initialization can <b>not</b> be started from the
		/// type system constructor, since information from the rest of model must
		/// be present. That part is started from this method.
		/// </para>
		/// </summary>
		/// <seealso cref="TypeSystem.IsBrowsable"/>
		public void Ecoify() {
			PreEcoifySanityCheck();
			m_RegionDefinitions = EcoTaggedValues.RegionDefinitions.GetValue(this.TaggedValues, "");
			// Find defaultSuperClass for packages
			foreach(Package package in Packages) {
				ITaggedValue value = package.TaggedValues.GetItemByTag(EcoTaggedValues.DefaultSuperClass.Tag);
				if(value != null)
					package.DefaultSuperClass = TopSortedClasses.GetItemByName(value.Value) as UmlClass;
			}
			#region Non-embedded many-to-many associations get pseudo-class, generalized to their packages superclass
			foreach (UmlAssociation association in AllAssociations) {
				bool isDerived = association.IsDerived;
				// Only non-derived associations without a link class, where neither end is a
				// single embedded end, get a generated link class. Those are the ones needing an
				// object of their own to hold the link.
				if (!isDerived && !EmbedAndNotMulti(association[0]) && !EmbedAndNotMulti(association[1]) && association.AssociationClass == null) {
					// we need a pseudo-class for this association
					UmlClass pseudoClass = new UmlClass(association.Name, this);

					// store default super class and object type reference
					Package package = association.Package as Package;
					if (package != null && package.DefaultSuperClass != null) {
						pseudoClass.SetSuperClass(package.DefaultSuperClass);
						// A concrete link type can only be emitted over a non-abstract superclass
						// that has a runtime type. Otherwise the pseudo class keeps no ObjectType.
						if (!package.DefaultSuperClass.IsAbstract && package.DefaultSuperClass.ObjectType != null)
						    pseudoClass.ObjectType = CreateNewLinkObjectType(package.DefaultSuperClass, pseudoClass);
					}
					// store the pseudoClass in association
					association.AssociationClass = pseudoClass;
					pseudoClass.AssociationInfo = association;
					pseudoClass.TaggedValueImpl.SetValue(EcoTaggedValues.FormerNames.Tag,EcoTaggedValues.FormerNames.GetValue(association.TaggedValues));

					pseudoClass.IsImplicit = true;
					if (this.TopSortedClasses.GetItemByName(pseudoClass.Name) == null)
						this.TopSortedClasses.Add(pseudoClass);
					else
						this.InitializationError(true, InterfacesStringRes.sMultipleClassesSameName(pseudoClass.Name)); //"Multiple classes with the same name"
				}
				if (isDerived && association.AssociationClass != null)
					InitializationError(false, InterfacesStringRes.sDerivedAssociationWithLinkClass(association.Name, association.AssociationClass.Name));
			}
			UmlClass rootClass = null;
			int rootClassCount = 0;
			foreach (UmlClass umlClass in this.TopSortedClasses) {
				if (umlClass.SuperClass == null) {
					rootClassCount++;
					if (rootClass == null)
						rootClass = umlClass;
				}
			}
			// The hierarchy needs exactly one root. With zero or several classes lacking a
			// superclass, an abstract implicit root named after the model takes that place, and
			// the existing tops are hung under it below.
			if (rootClassCount != 1) {
				// we need a special root class
				rootClass = new UmlClass(string.Format(CultureInfo.InvariantCulture, "{0}Root", this.Name) /*new root class*/, this);
				rootClass.IsImplicit = true;
				rootClass.IsAbstract = true;
				this.TopSortedClasses.Add(rootClass);
			}
			foreach (UmlClass umlClass in this.TopSortedClasses) {
				if ((umlClass.SuperClass == null) && (umlClass != rootClass))
					umlClass.SetSuperClass(rootClass);
			}
			// An implicit root is marked versioned if any class in the model is versioned.
			if(rootClass.IsImplicit) {
				foreach (UmlClass umlClass in this.TopSortedClasses) {
					if(EcoTaggedValues.Versioned.GetValue(umlClass.TaggedValues,false)) {
						rootClass.TaggedValueImpl.SetValue(EcoTaggedValues.Versioned.Tag,"True");
					}
				}
			}
			#endregion
			// The class list is rebuilt breadth first from the single root: each class is followed
			// later by its subclasses, sorted by name. Every class therefore comes after its
			// superclass, and the order stays the same from run to run. Classes not reachable from
			// the root are dropped here.
			m_TopSortedClasses = new ClassCollection();
			this.TopSortedClasses.Add(rootClass);
			InitializeNullableStringsToNull = EcoTaggedValues.InitializeNullableStringsToNull.GetValue(TaggedValues,false);
			// The loop bound is read on every pass because the collection grows while it is
			// walked. The root is at index 0, and each visited class appends its own subclasses.
			for (int i = 0; i < this.TopSortedClasses.Count; i++) {
				ClassCollection subClasses = ((UmlClass)this.TopSortedClasses[i]).SubClassesImpl;
				subClasses.Sort(new ClassNameComparer());
				foreach (UmlClass sub in subClasses) {
					this.m_TopSortedClasses.Add(sub);
				}
			}
			#region step 1: check well-formedness, create indexes etc
			// Each step stops as soon as an earlier error has made the model non-browsable. Later
			// steps assume the structure built by the earlier ones.
			if (!this.IsBrowsable)
				return;
			// The position passed in is the class's index in the top-sorted order, so that order
			// must be final before this runs.
			for (int i = 0; i < this.TopSortedClasses.Count; i++)
				((UmlClass)this.TopSortedClasses[i]).Ecoify(i);
			#endregion
			#region step 2: ecoify all members
			if (!this.IsBrowsable)
				return;
			foreach (UmlClass umlClass in this.TopSortedClasses) {
				umlClass.EcoifyAllMembers();
				umlClass.InitializeDerivationExpressions();
			}
			#endregion
			#region step 3: assign tuple indexes to the implicit tuple types
			if (!this.IsBrowsable)
				return;
			foreach (UmlClass umlClass in this.TopSortedClasses) {
				if (umlClass.Association != null) {
					umlClass.FixupVersioned();
					// Let's assign unreserved indices for the class tuples
					int propCount = umlClass.AllStructuralFeatures.Count;
					// The two association ends added for a link class must be the last two
					// structural features, so anything else here means the class was not built as
					// a link class and initialization cannot go on.
					if (propCount < 2 || !(umlClass.AllStructuralFeatures[propCount - 2] is AssociationEndBase) || !(umlClass.AllStructuralFeatures[propCount - 1] is AssociationEndBase))
						throw new EcoInternalErrorException(string.Format("AssocClass {0}: innterlink error)", umlClass.Name));
					// Fixup: duplicate loopback indexes because super classes are loaded after.
					int index = -1;
					// The two link ends get the next free loopback slots after the highest one in
					// use by the other features. For example, if the largest is 5, the ends get 6
					// and 7. Superclass features are counted too, because AllStructuralFeatures is
					// read after all members were ecoified.
					for(int i=0; i<propCount-2; i++) {
						if(umlClass.AllStructuralFeatures[i].LoopbackIndex > index)
							index = umlClass.AllStructuralFeatures[i].LoopbackIndex;
					}
					((StructuralFeature)umlClass.AllStructuralFeatures[propCount - 2]).LoopbackIndex = index+1;
					((StructuralFeature)umlClass.AllStructuralFeatures[propCount - 1]).LoopbackIndex = index+2;
					
				}
			}
			#endregion
			#region step 3.5: initialize the cached loopback index lookup
			if (!this.IsBrowsable)
				return;
			foreach (UmlClass umlClass in this.TopSortedClasses) {
				umlClass.InitializeLoopBackIndexLookup();
			}
			#endregion
			#region step 3.75: add the multiplicity constraints
			if (!this.IsBrowsable)
				return;
			if (EcoTaggedValues.GenerateMultiplicityConstraints.GetValue(TaggedValues,false))
			{
				foreach (UmlClass umlClass in this.TopSortedClasses) 
				{
					umlClass.AddMultiplicityConstraints();
				}
			}
			#endregion
			#region step 4: assign play a role
			if (!this.IsBrowsable)
				return;
			// Associations are validated only when no error at all has been logged so far.
			if (this.IsRunnable) {
				foreach (UmlAssociation umlAssoc in this.Associations) {
					umlAssoc.Validate();
				}
			}
			#endregion
			#region step 5: build name index
			// A type maps to the first classifier registered for it. Classes come first, so a
			// class wins over a simple type with the same runtime type.
			this.m_TypeIndex = new Dictionary<Type,IClassifier>();
			foreach (IClassifier ce in this.TopSortedClasses) {
				if (ce.ObjectType != null && !this.m_TypeIndex.ContainsKey(ce.ObjectType))
					this.m_TypeIndex.Add(ce.ObjectType, ce);
			}
			// Dictionary.Add throws if two simple types share a runtime type. Apart from the int
			// case above, simple types must have distinct runtime types.
			foreach (IClassifier ce in this.SimpleTypes) {
				// Enumerations implemented as int are left out, so that int resolves to the
				// primitive integer type and not to some enum.
				if (!(ce is IEnumerationType && ce.ObjectType == typeof(int)))
					m_TypeIndex.Add(ce.ObjectType, ce);
			}
			foreach (IClassifier classifier in this.TopSortedClasses) {
				AddClassifier(classifier);
			}
			foreach (IClassifier classifier in this.SimpleTypes) {
				AddClassifier(classifier);
			}
			// Collection types are registered after all element types. Their names are full names
			// and get no short name, because addShortName defaults to true only for dotted names.
			AddClassifier(PredefinedTypes.GenericCollectionType);
			foreach (IClassifier classifier in this.TopSortedClasses) {
				AddClassifier(classifier.CollectionType);
			}
			foreach (IClassifier classifier in SimpleTypes) {
				AddClassifier(classifier.CollectionType);
			}
			#endregion
			// The type system is only marked ecoified after the final checks. On any earlier
			// return it stays unecoified and lookups throw.
			PostEcoifySanityCheck();
			this.m_IsEcoified = true;
		}
		#region state machine stuff
		/// <summary>
		/// Propagates the names of all <see cref="StateMachine" />s down the inheritance chain.
		/// </summary>
		public void PropagateStateMachines() {
			foreach (UmlClass class_ in m_TopSortedClasses) {
				if (class_.SuperClass != null) {
					if (class_.StateMachine != null && class_.SuperClass.StateMachine != null) {
						RegionCollection thisRegions = class_.StateMachine.Regions as RegionCollection;
						foreach (IRegion stateMachine in class_.SuperClass.StateMachine.Regions) {
							if (thisRegions.GetItemByName(stateMachine.Name) != null)
								InitializationError(true, InterfacesStringRes.sInheritedStateMachinesMustHaveUniqueNames(class_.Name, stateMachine.Name));
							else
								thisRegions.Add(stateMachine);
							if (stateMachine.StateAttribute != null)
								(class_.StateMachine.AllStateAttributes as AttributeCollection).Add(class_.AllStructuralFeatures[stateMachine.StateAttribute.IndexInAllStructuralFeatures] as IAttribute);
						}
					}
					else if (class_.StateMachine == null && class_.SuperClass.StateMachine != null)
						class_.StateMachine = class_.SuperClass.StateMachine;
				}
			}
		}
		#endregion
		/// <summary>
		/// Installs an <see cref="ITypeConverter">assignment type converter</see> between two
		/// <see cref="Type">types</see>. That is necessary when a subclassed primitive type should be
		/// assignable or abstract primitive type casted to another primitive type in OCL queries.
		/// </summary>
		/// <param name="fromType">The Type to convert from.</param>
		/// <param name="toType">The Type to convert to.</param>
		/// <param name="converter">The explicit (assignment) converter to install.</param>
		/// <seealso cref="IEcoOclQuery"/>
		public void InstallAssignConverter(Type fromType, Type toType, ITypeConverter converter) {
			// Assignment converters can only start from a primitive type, while InstallConverter
			// accepts any simple type. Both need the target to be registered already.
			PrimitiveType primitive = this.m_SimpleTypes[fromType] as PrimitiveType;
			if (primitive == null)
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, InterfacesStringRes.sTypeNotFound(this.GetType().Name, "InstallAssignConverter", fromType.FullName)));
			ISimpleType target = this.m_SimpleTypes[toType];
			if (target == null)
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, InterfacesStringRes.sTypeNotFound(this.GetType().Name, "InstallAssignConverter", toType.FullName)));
			primitive.AddAssignConversion(target, converter);
		}
		/// <summary>
		/// Installs a <see cref="ITypeConverter">type converter</see> between two <see cref="Type">types</see>.
		/// That is necessary when a subclassed primitive type (or abstract primitive type) should be
		/// castable to another primitive type in OCL queries.
		/// </summary>
		/// <param name="fromType">The Type to convert from.</param>
		/// <param name="toType">The Type to convert to.</param>
		/// <param name="converter">The converter to install.</param>
		/// <seealso cref="IEcoOclQuery"/>
		public void InstallConverter(Type fromType, Type toType, ITypeConverter converter) {
			SimpleType primitive = this.m_SimpleTypes[fromType] as SimpleType;
			if (primitive == null)
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, InterfacesStringRes.sTypeNotFound(this.GetType().Name, "InstallConverter", fromType.FullName)));
			ISimpleType target = this.m_SimpleTypes[toType];
			if (target == null)
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, InterfacesStringRes.sTypeNotFound(this.GetType().Name, "InstallConverter", toType.FullName)));
			primitive.AddConversion(target, converter);
		}
		/// <summary>
		/// Gets an <see cref="ISimpleType" /> given a type. If there is no
		/// simple type that is implemented on the required type, one is created.
		/// If the type cannot be used as a type for a simple type ("collection
		/// type", "supported ecoObject type", ...) an exception is thrown.
		/// </summary>
		/// <param name="type_">The Type to look for-or-create a simple type for.</param>
		public ISimpleType GetEnsuredSimpleType(Type type_) {
			// A nullable type first ensures its underlying type. The nullable wrapper itself is
			// returned without being added to SimpleTypes, so each call creates a new instance.
			ISimpleType result;
			result = m_SimpleTypes[type_];
			if (result != null)
				return result;
			// since we don't have it we need to add it. Note: this InitializationError is no
			// longer fatal. Adding the nulls now (Before the check for well-formedness) but that
			// is not important since the result will not be browsable after the error.
			if (TypeSupport.IsNullable(type_)) {
				Type nullableTarget = TypeSupport.StripNullable(type_);
				this.GetEnsuredSimpleType(nullableTarget); // make sure it exists
				result = new PrimitiveType("Nullable<" + nullableTarget.FullName + ">", type_, this, null);
			}
			else {
				object defaultValue;
				// Default values: an empty array for arrays, "" for string, a space for char, and
				// the parameterless-constructor value otherwise.
				if (type_.IsArray)
					defaultValue = Array.CreateInstance(type_.GetElementType(), 0);
				else if (type_ == typeof(string))
					defaultValue = "";
				else if (type_ == typeof(char))
					defaultValue = C_SpaceCharacter;
				else if (type_.IsValueType || UmlRtSupport.IsValidEcoAttributeType(type_)) {
					defaultValue = Activator.CreateInstance(type_);
				}
				else {
					InitializationError(false, InterfacesStringRes.sTypeIsNotAValidSimpleType(type_));
					// An unusable type logs a fatal error and falls back to the int simple type.
					// Int always takes the value-type branch, so this does not recurse further.
					return GetEnsuredSimpleType(typeof(int)); // calls with no error or recursion
				}
				if (type_.IsEnum)
					result = new ReflectedEnumerationType(type_.FullName, type_, this, defaultValue);
				else
					result = new PrimitiveType(type_.FullName, type_, this, defaultValue);
				m_SimpleTypes.Add(result);
				// The name index is built at ecoify, so a type made later joins it here.
				if (m_IsEcoified)
					AddClassifier(result);
			}
			return result;
		}
		/// <summary>
		/// Adds a <see cref="SimpleType">simple type</see> to the model's set of
		/// <see cref="TypeSystem.SimpleTypes">simple types</see>.
		/// </summary>
		/// <param name="simpleType">The simple type to add.</param>
		public void AddSimpleType(SimpleType simpleType)
		{
			this.m_SimpleTypes.Add(simpleType);
		}
		/// <summary>
		/// Gets a complete list of all the check-sum data, with lines separated by
		/// <see cref="EcoSupport.NewLine"/>.
		/// </summary>
		public string GetCheckSumData()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			CollectCheckSumData(sb);
			// Packages are taken in name order so that the checksum does not depend on the order
			// in which they were added.
			foreach (Package p in this.m_Packages.OrderedByName())
				p.CollectCheckSumData(sb);
			string result = sb.ToString();
			return result;
		}
		/// <summary>
		/// Adds a class to the model's set of 
		/// <see cref="TypeSystem.AllClasses">classes</see>.
		/// </summary>
		/// <param name="class_">
		/// The class to add.
		/// </param>
		public void AddClass(IClass class_) {
			// On a duplicate class name, the first class is kept and a non-fatal error is logged.
			if (m_TopSortedClasses.GetItemByName(class_.Name) == null)
				m_TopSortedClasses.Add(class_);
			else
				InitializationError(true, InterfacesStringRes.sMultipleClassesSameName(class_.Name));
		}
		private int m_CheckSum = -1;
		/// <summary>
		/// Gets the checksum for the <see cref="TypeSystem"/>. This is useful for comparing
		/// models for equality. Model element ids and version numbers are not considered.
		/// </summary>
		/// <returns>The checksum.</returns>
		/// <seealso cref="GetCheckSumData"/>
		public int CheckSum {
			get {
				// The checksum is computed once and cached. The value -1 marks "not computed", so
				// a hash that happens to be -1 is recomputed on every read.
				if (this.m_CheckSum == -1)
					this.m_CheckSum = EcoSupport.GetHashCode(this.GetCheckSumData());
				return m_CheckSum;
			}
		}
		/// <summary>
		/// Gets or constructs an <see cref="ITupleType">tuple type</see> with the required name and parts.
		/// </summary>
		/// <param name="name">The name of the tuple type</param>
		/// <param name="parts">A non-empty list of pairs of names and classifiers</param>
		/// <returns>The tuple</returns>
		/// <exception cref="Exception">
		/// Thrown if there is a problem, e.g. if types do not match when a
		/// tuple of that name is found
		/// </exception>
		public ITupleType GetTupleType(string name, IList<ClassifierNamePair> parts) {
			ITupleType result;
			// An existing type with this name is reused only if it is a tuple whose parts match in
			// order, by name and by classifier. Parts beyond the list given are not compared.
			if (m_AllClassifiersByName.ContainsKey(name)) {
				result = this.m_AllClassifiersByName[name] as ITupleType;
				if (result == null)
					throw new Exception(string.Format("Type {0} already exists, but it is not a tuple", name));
				for (int i = 0; i < parts.Count; i++) {
					if (parts[i].Name != result.AllStructuralFeatures[i].Name)
						throw new Exception(string.Format("Type {0} already exists but name for part {1} does not match ({2} vs {3})", name, i, parts[i].Name, result.AllStructuralFeatures[i].Name));
					if (parts[i].Classifier != result.AllStructuralFeatures[i].Type_)
						throw new Exception(string.Format("Type {0} already exists but type for part {1} does not match ({2} vs {3})", name, parts[i].Name, parts[i].Classifier.Name, result.AllStructuralFeatures[i].Type_.Name));
				}
				return result;
			}
			result = new TupleType(name, parts, this);
			// Tuple types are registered by full name only, with no short name, so they never make
			// a class's short name ambiguous.
			AddClassifier(result, false);
			AddClassifier(result.CollectionType, false);
			return result;
		}
		/// <summary>
		/// Gets or constructs an <see cref="ITupleType">tuple type</see> with name and parts being a sequence of type names.
		/// If the type exists the returned type may be a previously defined type.
		/// </summary>
		/// <param name="parts">A non-empty list of pairs of names and classifiers</param>
		/// <returns>The tuple</returns>
		/// <exception cref="Exception">Thrown if there is a problem, e.g. if types do not match when a
		/// tuple of that name is found</exception>
		public ITupleType GetTupleType(IList<ClassifierNamePair> parts) {
			// The generated name joins "name:Type" pairs with "+". For example, parts (a, Integer)
			// and (b, String) give "a:Integer+b:String", so equal part lists map to the same tuple
			// type.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (ClassifierNamePair part in parts) {
				if (sb.Length > 0)
					sb.Append("+");
				sb.Append(part.Name);
				sb.Append(":");
				sb.Append(part.Classifier.Name);

			}
			return GetTupleType(sb.ToString(), parts);
		}
	}
}
