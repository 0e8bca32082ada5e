/*
 * Builds an EcoTypeSystem by reflecting over types marked with UML code attributes. Convert
 * creates a fresh type system and calls DoConvert, which reads each package recursively through
 * ReadPackage: owned classes, association classes and nested association declarations. References
 * that can only be settled once everything is read (ends or classes naming an association by
 * string, non-navigable ends) are queued in lists and resolved in later passes. After those
 * passes, DoConvert checks package membership, builds method parameters, calls Ecoify and reads
 * state machines. Exceptions thrown while converting are caught in Convert and recorded as
 * initialization errors, so a type system is returned either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Globalization;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using Eco.UmlCodeAttributes;
using Eco.Support;
using Eco.Interfaces;


namespace Eco.ReflectionReader
{
  /// <summary>
  /// Keeps per-conversion state in fields: each Convert call replaces m_EcoTypeSystem, and
  /// DoConvert resets the lookup tables and pending lists. The attribute cache is kept for the
  /// whole life of the instance.
  /// </summary>
  public class ReflectionReader
  {
    /// <summary>
    /// Names matched against UmlMetaAttributeAttribute.Name when scanning a member's meta
    /// attributes.
    /// </summary>
    private const string Attribute_association = "association";
    private const string Attribute_multiplicity = "multiplicity";
    private const string Attribute_ownedElement = "ownedElement";
    private const string Attribute_initialValue = "initialValue";
    private const string Attribute_constraint = "constraint";
    private const string Attribute_aggregation = "aggregation";
    private const string Attribute_changeability = "changeability";
    private const string Attribute_ordering = "ordering";
    private const string Attribute_isQuery = "isQuery";
    /// <summary>
    /// Values of UmlElement.MetaType that decide how a reflected type is converted.
    /// </summary>
    private const string Meta_AssociationEnd = "AssociationEnd";
    private const string Meta_Association = "Association";
    private const string Meta_Package = "Package";
    private const string Meta_AssociationClass = "AssociationClass";

    /// <summary>
    /// Returns the association named by the first "association" meta attribute whose value is a
    /// Type, converting it if needed. String-valued entries are skipped here, and the call throws
    /// when no Type-valued entry exists.
    /// </summary>
    public UmlAssociation EnsureElement_GetAssociation(Type t, CustomAttributeCracker attributes)
    {
      foreach (UmlMetaAttributeAttribute a in attributes.MetaAttributes)
      {
        if (a.Name == Attribute_association && a.Value is Type)
          return GetEnsuredAssociation(a.Value as Type, GetAttributeCracker(a.Value as Type));
      }
      throw new InvalidOperationException(String.Format(
        CultureInfo.CurrentCulture,
        InterfacesStringRes.sAssociationNotMarkedWithAttribute(t.FullName)));
    }

    /// <summary>
    /// Handles one public nested type of a package. An AssociationEnd type is queued so its
    /// non-navigable end is built after all associations have ends. An Association type is
    /// converted, added to the package and recorded as package-owned, and its nested AssociationEnd
    /// types are queued the same way. Any other type is ignored.
    /// </summary>
    private void EnsureElement(Package package, Type t, CustomAttributeCracker attributes)
    {
      if (attributes.UmlElement != null)
      {
        UmlAssociation umlAssociation;
        if (attributes.UmlElement.MetaType == Meta_AssociationEnd)
        {
          umlAssociation = EnsureElement_GetAssociation(t, attributes);
          m_UnresolvedNonNaviagableAssociationEnds.Add(new NonNavigableAssociationEndData(t, attributes, umlAssociation));
        }

        else if (attributes.UmlElement.MetaType == Meta_Association)
        {
          // Recording the type here keeps m_PackageAssociations in step with m_AssociationByType,
          // which DoConvert compares when looking for associations outside any package.
          m_PackageAssociations.Add(t);
          umlAssociation = GetEnsuredAssociation(t, attributes);
          package.AddAssociation(umlAssociation);
          Type[] nested = t.GetNestedTypes(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
          foreach (Type nt in nested)
          {
            CustomAttributeCracker nattr = GetAttributeCracker(nt);
            if (nattr.UmlElement != null && nattr.UmlElement.MetaType == Meta_AssociationEnd)
              m_UnresolvedNonNaviagableAssociationEnds.Add(new NonNavigableAssociationEndData(nt, nattr, umlAssociation));
          }
        }
      }
    }

    /// <summary>
    /// Static and shared by all readers; keys are package Ids. ReadPackage rejects a package whose
    /// recorded time is later than its assembly file's write time.
    /// </summary>
    public static IDictionary<string, DateTime> LastCodeGenTimeStamps
    {
      get { return m_LastCodeGenTimeStamps; }
    }

    /// <summary>
    /// Creates a Package from a package type, reads every ownedElement into it, copies tagged
    /// values, and then scans nested types for association declarations. Owned packages are read
    /// recursively unless a package with the same name already exists.
    /// </summary>
    private Package ReadPackage(Type pkg)
    {
      Package package = new Package(pkg.Name, m_EcoTypeSystem);
      CustomAttributeCracker attributes = GetAttributeCracker(pkg);
      if (attributes.UmlElement != null)
        package.Id = attributes.UmlElement.Id;
      if (package.Id != null)
      {
        // The check runs only when a timestamp was recorded for this Id and the assembly file
        // exists on disk. Otherwise the package is read without comparing times.
        if (m_LastCodeGenTimeStamps.ContainsKey(package.Id) &&
            File.Exists(pkg.Assembly.Location) &&
            File.GetLastWriteTime(pkg.Assembly.Location) < m_LastCodeGenTimeStamps[package.Id])
          throw new InvalidOperationException("The generated code is newer than the compiled model. If rebuilding the solution doesn't help, you need to restart VisualStudio");
      }

      foreach (UmlMetaAttributeAttribute a in attributes.MetaAttributes)
      {
        if (a.Name == Attribute_ownedElement)
        {
          // Each ownedElement value must be a Type carrying a UmlElement attribute; anything else
          // aborts the conversion.
          if (a.Value == null || !(a.Value is Type))
            throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sInvalidOwnedElementAttribute(pkg.Name)));
          Type t = a.Value as Type;
          CustomAttributeCracker innerAttributes = GetAttributeCracker(t);

          if (innerAttributes.UmlElement == null)
            throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sOwnedElementWithNoUmlElementAttribute(pkg.Name, t.Name)));


          if (innerAttributes.UmlElement.MetaType == Meta_Package)
          {
            // Packages are looked up by name first, so a package type reachable from several
            // places is read only once.
            Package innerPackage = m_EcoTypeSystem.AllPackages.GetItemByName(t.Name) as Package;
            if (innerPackage == null)
              innerPackage = ReadPackage(t);
            package.AddPackage(innerPackage);
          }
          else
          {
            // Returns the cached ClassData if the type was already reached, for example as a
            // superclass or property type; otherwise converts it now.
            ClassData cData = GetClassData(t, innerAttributes);
            if (cData == null)
              throw new InvalidOperationException(String.Format(
                CultureInfo.CurrentCulture,
                InterfacesStringRes.sTypeNotAnEcoClass(t.FullName)));
            package.AddClass(cData.UmlClass);
            // An old-style association class carries its own UmlAssociation, which must also be
            // added to the package.
            if (cData.IsOldStyleAssociationClass)
              package.AddAssociation(cData.UmlClass.AssociationInfo);
            // DoConvert throws for any converted class that no package owned, such as one reached
            // only through a property or base type.
            cData.FoundInPackage = true;
            // Association classes were also registered in m_AssociationByType by
            // ConvertAssociationClass, so they are recorded as package associations too.
            if (innerAttributes.UmlElement.MetaType == Meta_AssociationClass)
              m_PackageAssociations.Add(t);
          }
        }
      }
      GetTaggedValues(pkg, attributes, package);
      foreach (UmlTaggedValueAttribute a in attributes.TaggedValues)
      {
        // RegionDefinitions from every package are appended to the type system's value in reading
        // order, with no separator. For example, "A" followed by "B" gives "AB".
        if (a.Tag == EcoTaggedValues.RegionDefinitions.Tag)
          m_EcoTypeSystem.TaggedValueImpl.SetValue(EcoTaggedValues.RegionDefinitions.Tag,
            EcoTaggedValues.RegionDefinitions.GetValue(m_EcoTypeSystem.TaggedValueImpl, "") +
            a.Value);
      }
      Type[] nestedTypes = pkg.GetNestedTypes(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
      foreach (Type nested in nestedTypes)
      {
        EnsureElement(package, nested, GetAttributeCracker(nested));
      }
      return package;
    }

    /// <summary>
    /// Returns the cached association for the type, or converts it once. Names must be unique by
    /// short Name, so two types with the same Name in different namespaces collide and throw. For
    /// an AssociationClass the whole class is converted and its association returned. Types with no
    /// UmlElement, or with another meta type, throw.
    /// </summary>
    private UmlAssociation GetEnsuredAssociation(Type t, CustomAttributeCracker Attributes)
    {
      UmlAssociation ass;
      if (m_AssociationByType.TryGetValue(t, out ass))
        return ass;

      if (m_EcoTypeSystem.Associations.GetItemByName(t.Name) != null)
        throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sDuplicateAssociationName(t.FullName, t.Name)));

      if (Attributes.UmlElement != null)
      {
        if (Attributes.UmlElement.MetaType == Meta_Association)
          return ConvertAssociation(t, Attributes);
        else if (Attributes.UmlElement.MetaType == Meta_AssociationClass)
          return ConvertAssociationClass(t, Attributes).UmlClass.AssociationInfo;
      }

      throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sTypenotAnEcoAssociation(t.FullName)));
    }

    /// <summary>
    /// Sets InitialValue from each initialValue meta attribute, so the last one wins. The value may
    /// be a string or a char.
    /// </summary>
    public static void ReadAttributeUmlAttributes(CustomAttributeCracker Attributes, UmlAttribute Attr)
    {
      foreach (UmlMetaAttributeAttribute mattr in Attributes.MetaAttributes)
      {
        if (mattr.Name == Attribute_initialValue)
          Attr.InitialValue = new OclExpression(GetAsString(mattr.Value));
      }
    }

    /// <summary>
    /// Reads class-level meta attributes. A constraint becomes a Constraint, and an association
    /// either links the class at once or is queued by name.
    /// </summary>
    private void ReadClassUmlAttributes(Type c, CustomAttributeCracker Attributes, UmlClass aClass)
    {
      foreach (UmlMetaAttributeAttribute a in Attributes.MetaAttributes)
      {
        if (a.Name == Attribute_constraint)
        {
          // Surrounding quotes are trimmed and the text is split at the first '=' only.
          // "Positive=a=b" gives name "Positive" and text "a=b"; "Positive" gives an empty text.
          string s = GetAsString(a.Value).Trim('"');
          string[] pair = s.Split(new char[] { '=' }, 2);
          string name = pair[0];
          string text = (pair.Length == 2) ? pair[1] : "";
          aClass.AddConstraint(new Constraint(name, text, "", false), m_EcoTypeSystem);
        }
        else if (a.Name == Attribute_association)
        {
          // A string or char value names the association. The link is queued, keeping only the
          // part after the last dot, because the association may not be read yet.
          if (a.Value is string || a.Value is char)    // not a type, that's a name
            m_UnresolvedAssociationClasses.Add(
              new AssociationClassLink(UnqualifiedName(GetAsString(a.Value)), aClass));
          else
          {
            UmlAssociation assoc_ = GetEnsuredAssociation(a.Value as Type, GetAttributeCracker(a.Value as Type));
            assoc_.AssociationClass = aClass;
            aClass.AssociationInfo = assoc_;
          }
        }
      }
    }

    /// <summary>
    /// Converts the type as a class, then as an association with the same name, and links the two.
    /// The flag tells ReadPackage to add the association to the package as well.
    /// </summary>
    private ClassData ConvertAssociationClass(Type ac, CustomAttributeCracker Attributes)
    {
      ClassData result = ConvertClass(ac, Attributes);
      UmlAssociation assoc = ConvertAssociation(ac, Attributes);
      assoc.AssociationClass = result.UmlClass;
      result.UmlClass.AssociationInfo = assoc;
      result.IsOldStyleAssociationClass = true;
      return result;
    }

    /// <summary>
    /// Converts a class type into a UmlClass, including its superclass, its declared UML properties
    /// and its declared UML methods.
    /// </summary>
    private ClassData ConvertClass(Type c, CustomAttributeCracker Attributes)
    {
      UmlClass umlClass = new UmlClass(c.Name, m_EcoTypeSystem);
      ClassData result = new ClassData(umlClass, Attributes.StateMachines);
      // Registering before the base type and properties are converted means self-references and
      // mutual references hit the cache in GetClassData instead of converting again.
      m_ClassByType[c] = result;
      umlClass.ObjectType = c;
      m_EcoTypeSystem.AddClass(umlClass);
      GetTaggedValues(c, Attributes, umlClass);
      umlClass.IsAbstract = c.IsAbstract;

      if (Attributes.UmlElement != null)
        umlClass.Id = Attributes.UmlElement.Id;

      ReadClassUmlAttributes(c, Attributes, umlClass);

      // A base type without a UmlElement, such as object, gives null from GetClass.
      umlClass.SetSuperClass(GetClass(c.BaseType, GetAttributeCracker(c.BaseType)));

      // DeclaredOnly keeps inherited properties on the base class's UmlClass; only members with a
      // UmlElement become features.
      PropertyInfo[] pInfos = c.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      foreach (PropertyInfo p in pInfos)
      {
        CustomAttributeCracker pa = GetAttributeCracker(p);
        if (pa.UmlElement != null)
          ConvertProperty(p, pa, umlClass);
      }

      MethodInfo[] mInfos = c.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      foreach (MethodInfo m in mInfos)
      {
        CustomAttributeCracker ma = GetAttributeCracker(m);
        // Methods marked EcoAutoGenerated or EcoAutoMaintained are not modelled as operations.
        if (ma.UmlElement != null && !m.IsConstructor && !ma.EcoAutoGenerated && !ma.EcoAutoMaintained)
          ConvertMethod(m, ma, umlClass);
      }

      return result;
    }

    /// <summary>
    /// Memoizes one CustomAttributeCracker per MemberInfo. DoConvert does not clear the cache, so
    /// it lasts as long as the reader.
    /// </summary>
    private CustomAttributeCracker GetAttributeCracker(MemberInfo mi)
    {
      CustomAttributeCracker cracker = null;
      if (!crackerdic.TryGetValue(mi, out cracker))
      {
        cracker = new CustomAttributeCracker(mi);
        crackerdic.Add(mi, cracker);
      }
      
      return cracker;
    }
    /// <summary>
    /// An explicit HasUserCode tagged value decides; otherwise EcoAutoMaintained members report
    /// false. Otherwise the result is true when the type has a property named "_" plus the member
    /// name, of any visibility. For example, member "Name" looks for "_Name".
    /// </summary>
    private bool CheckHasUserCode(Type t, string MemberName, CustomAttributeCracker Attributes)
    {
      foreach (UmlTaggedValueAttribute a in Attributes.TaggedValues)
      {
        if (a.Tag == EcoTaggedValues.HasUserCode.Tag)
          return UmlTaggedValues.AsBool(a.Value);
      }
      if (Attributes.EcoAutoMaintained)
        return false;
      return null != t.GetProperty("_" + MemberName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>
    /// Finds the class at the other end by trying, in order: the property type itself, the single
    /// argument of a generic type (such as List&lt;Person&gt;), and the ElementType of a
    /// UmlCollectionAttribute on the property type. The property then becomes an association end or
    /// an attribute.
    /// </summary>
    private void ConvertProperty(PropertyInfo p, CustomAttributeCracker attributes, UmlClass class_)
    {
      UmlClass association = GetClass(p.PropertyType, GetAttributeCracker(p.PropertyType));

      // Handle generic collection types
      if (association == null && p.PropertyType.IsGenericType)
      {

        Type[] argTypes = p.PropertyType.GetGenericArguments();
        if (argTypes.Length == 1)
          // Only List<Class> supported
          association = GetClass(argTypes[0], GetAttributeCracker(argTypes[0]));

      }

      // Last hope, if someone is using common collection types
      if (association == null)
      {
        UmlCollectionAttribute attr = Attribute.GetCustomAttribute(p.PropertyType, typeof(UmlCollectionAttribute))
                                        as UmlCollectionAttribute;
        if (attr != null)
          association = GetClass(attr.ElementType, GetAttributeCracker(attr.ElementType));
      }

      if (attributes.UmlElement != null && attributes.UmlElement.MetaType == Meta_AssociationEnd)
      {
        // A missing opposite class is recorded as an initialization error, not thrown, and the end
        // is still built with a null ClassOfOppositeEnd.
        if (association == null)
          m_EcoTypeSystem.InitializationError(false, InterfacesStringRes.UnknownTypeOfOtherEnd(
            class_.Name,
            p.Name,
            p.PropertyType
            ));
        
        AssociationEndNormal assEnd = new AssociationEndNormal(class_, p.Name);
        assEnd.PropertyInfo = p;
        assEnd.HasUserCode = false;
        if (attributes.UmlElement != null)
          assEnd.Id = attributes.UmlElement.Id;
        assEnd.ClassOfOppositeEnd = association;
        ConvertStructuralFeature(p, attributes, assEnd);
        // Property-backed ends are navigable. Non-navigable ends come only from nested types or
        // the ends synthesized in DoConvert.
        assEnd.IsNavigable = true;

        ReadAssociationEndUmlAttributes(p, attributes, assEnd);
        // This must follow ReadAssociationEndUmlAttributes, which sets Multiplicity. Ordering is
        // Ordered only when the Ordered tag is true and the end is not single-valued.
        if (EcoTaggedValues.Ordered.GetValue(assEnd.TaggedValues, false) && !assEnd.Multiplicity.IsSingle)
          assEnd.Ordering = OrderingKind.Ordered;
        else
          assEnd.Ordering = OrderingKind.Unordered;
      }
      else
      {
        IClassifier  umlType;
        // A property typed with a model class but not marked as an end is recorded as an error,
        // and the attribute is typed as int so it can still be built.
        if (association != null)
        {
          umlType = m_EcoTypeSystem.GetEnsuredSimpleType(typeof(int));
          m_EcoTypeSystem.InitializationError(false, InterfacesStringRes.sInvalidAttributeTypeDomainClass(
            class_.Name,
            p.Name,
            p.PropertyType
            ));
        }
        else if (UmlRtSupport.IsValidEcoAttributeType(p.PropertyType))
          umlType = m_EcoTypeSystem.GetEnsuredSimpleType(p.PropertyType);
        else
        {
          umlType = m_EcoTypeSystem.GetEnsuredSimpleType(typeof(int));
          m_EcoTypeSystem.InitializationError(false, InterfacesStringRes.sInvalidAttributeType(
            class_.Name,
            p.Name,
            p.PropertyType
            ));
        }

        
        UmlAttribute umlAttribute = new UmlAttribute(class_, p.Name, umlType);
        if (attributes.UmlElement != null)
          umlAttribute.Id = attributes.UmlElement.Id;
        umlAttribute.PropertyInfo = p;
        // class_.ObjectType is set by ConvertClass before any property is converted.
        umlAttribute.HasUserCode = CheckHasUserCode(class_.ObjectType, p.Name, attributes);

        ConvertStructuralFeature(p, attributes, umlAttribute);
        ReadAttributeUmlAttributes(attributes, umlAttribute);
      }
    }

    /// <summary>
    /// Returns cached data, or null for types without a UmlElement (not model classes). It throws
    /// when another class with the same short name exists, naming both types. Otherwise it converts
    /// the type according to its meta type.
    /// </summary>
    private ClassData GetClassData(Type c, CustomAttributeCracker attributes)
    {
      ClassData data;
      if (m_ClassByType.TryGetValue(c, out data))
        return data;
      if (attributes.UmlElement == null)
        return null;
      if (m_EcoTypeSystem.TopSortedClasses.GetItemByName(c.Name) != null)
        throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sDuplicateClassName(
                c.FullName, m_EcoTypeSystem.TopSortedClasses.GetItemByName(c.Name).ObjectType.FullName)));

      if (attributes.UmlElement.MetaType == Meta_AssociationClass)
        return ConvertAssociationClass(c, attributes);
      else
        return ConvertClass(c, attributes);
    }

    /// <summary>
    /// Removes an '=' split. "=Old" gives "Old", "New=Old" gives "New", and text without '=' is
    /// returned unchanged.
    /// </summary>
    public static string StripEqual(string s)
    {
      int ix = s.IndexOf('=');
      if (ix == 0)    // starts with "="
        return s.Substring(1);
      else if (ix > 0)
        return s.Substring(0, ix);
      else return s;
    }

    /// <summary>
    /// Copies every tagged value, trimmed, onto the element. FormerNames is comma text: each entry
    /// is passed through StripEqual and the entries are joined again with commas, so "X=Y" and "Z"
    /// become "X" and "Z".
    /// </summary>
    public static void GetTaggedValues(MemberInfo e, CustomAttributeCracker Attributes, UmlRtElement Element)
    {
      foreach (UmlTaggedValueAttribute tv in Attributes.TaggedValues)
      {
        string value = tv.Value.Trim();

        if (tv.Tag == EcoTaggedValues.FormerNames.Tag)
        {
          IList<string> strings = CommaTextSupport.CommaTextToStringCollection(value);
          List<string> tStrings = new List<string>();
          for (int i = 0; i < strings.Count; i++)
            tStrings.Add(StripEqual(strings[i]));
          value = EcoSupport.SeparateStringCollection(tStrings, ",", "", "");
        }
        Element.TaggedValueImpl.SetValue(tv.Tag, value);
      }
    }

    /// <summary>
    /// Requires a UmlElement and a getter on the property. LoopbackIndex comes from the element's
    /// Index. Visibility follows the getter: public, private, and anything else (protected or
    /// internal) is mapped to protected.
    /// </summary>
    public static void ConvertStructuralFeature(PropertyInfo p, CustomAttributeCracker attributes, StructuralFeature member)
    {
      GetTaggedValues(p, attributes, member);
      member.LoopbackIndex = attributes.UmlElement.Index;
      MethodInfo getter = p.GetGetMethod(true);
      if (getter.IsPublic)
        member.Visibility = VisibilityKind.VISIBILITY_PUBLIC;
      else if (getter.IsPrivate)
        member.Visibility = VisibilityKind.VISIBILITY_PRIVATE;
      else
        member.Visibility = VisibilityKind.VISIBILITY_PROTECTED;
    }

    /// <summary>
    /// For example, "Pkg.Orders" gives "Orders"; a name without dots is returned as is.
    /// </summary>
    private string UnqualifiedName(string name)
    {
      int lastDot = name.LastIndexOf('.');
      if (lastDot == -1)
        return name;
      else
        return name.Substring(lastDot + 1);
    }

    /// <summary>
    /// Aggregation and changeability are unboxed straight to their enums, and multiplicity is
    /// parsed from its string form. An association given by name is queued with its index. One
    /// given as a Type is attached now: at a.Index, or at the first free end when the index is -1.
    /// </summary>
    private void ReadAssociationEndUmlAttributes(MemberInfo m, CustomAttributeCracker attributes, AssociationEndNormal associationEnd)
    {
      foreach (UmlMetaAttributeAttribute a in attributes.MetaAttributes)
      {
        if (a.Name == Attribute_aggregation)
          associationEnd.Aggregation = (AggregationKind)a.Value;
        else if (a.Name == Attribute_changeability)
          associationEnd.Changeability = (ChangeableKind)a.Value;
        else if (a.Name == Attribute_multiplicity)
        {
          associationEnd.Multiplicity = MultiplicityImpl.GetMultiplicity(GetAsString(a.Value));
        }
        else if (a.Name == Attribute_association)
        {
          if (a.Value is string || a.Value is char)    // not a type, that's a name
            m_UnresolvedAssociationEnds.Add(
              new AssociationLink(UnqualifiedName(GetAsString(a.Value)), associationEnd, a.Index));
          else
          {
            UmlAssociation assoc_ = GetEnsuredAssociation(a.Value as Type, GetAttributeCracker(a.Value as Type));
            if (a.Index != -1)
              assoc_.SetEnd(a.Index, associationEnd);
            else
              assoc_.SetFirstFreeEnd(associationEnd);
          }
        }
      }
    }

    /// <summary>
    /// Meta attribute values read as text must be a string or a char; any other value fails the
    /// char cast. For example, 'x' gives "x".
    /// </summary>
    public static string GetAsString(object value)
    {
      if (value is string)
        return value as string;
      else
        return (((char)value).ToString());
    }

    /// <summary>
    /// Falls back to "ECOModel" when the space type has no EcoSpaceAttribute.
    /// </summary>
    public static string EnsuredModelName(EcoSpaceAttribute nameAttribute)
    {
      return nameAttribute != null ? nameAttribute.Name : "ECOModel";
    }

    /// <summary>
    /// Collects package types from EcoSpacePackageAttribute entries and from the types of private
    /// instance fields whose names start with "IncludeEcoPackage_" and whose type is marked as a
    /// Package. The space type's tagged values go onto the type system itself.
    /// </summary>
    private void DoConvert(Type ecoSpaceType)
    {
      List<Type> packages = new List<Type>();
      Attribute[] atts =
        Attribute.GetCustomAttributes(ecoSpaceType, typeof(EcoSpacePackageAttribute));
      foreach (Attribute a in atts)
        packages.Add(((EcoSpacePackageAttribute)a).Package);
      FieldInfo[] fis =
        ecoSpaceType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
      foreach (FieldInfo fi in fis)
      {
        if (fi.Name.StartsWith("IncludeEcoPackage_"))
        {
          CustomAttributeCracker cac = GetAttributeCracker(fi.FieldType);
          if (cac.UmlElement != null && cac.UmlElement.MetaType == Meta_Package)
            packages.Add(fi.FieldType);
        }
      }
      GetTaggedValues(ecoSpaceType, GetAttributeCracker(ecoSpaceType), m_EcoTypeSystem);

      DoConvert(packages, ecoSpaceType.FullName);
    }

    /// <summary>
    /// Runs all conversion passes. Structure is read first, and references are resolved only once
    /// every package has been read.
    /// </summary>
    private void DoConvert(IEnumerable<Type> packages, string ecospacename)
    {
      //
      // Build structure of all types, only containing basic information
      //
      m_ClassByType = new Dictionary<Type, ClassData>();
      m_AssociationByType = new Dictionary<Type, UmlAssociation>();
      m_PackageAssociations = new List<Type>();
      m_UnresolvedAssociationEnds = new List<AssociationLink>();
      m_UnresolvedNonNaviagableAssociationEnds = new List<NonNavigableAssociationEndData>();
      m_UnresolvedAssociationClasses = new List<AssociationClassLink>();
      m_MethodsToScanForParameters = new List<Method>();

      foreach (Type pkg in packages)
      {
        // Packages already present by name, for example listed twice or read as an owned package,
        // are skipped.
        if (m_EcoTypeSystem.AllPackages.GetItemByName(pkg.Name) == null)
          m_EcoTypeSystem.AddToAllPackages(ReadPackage(pkg));
      }

      foreach (IPackage p in m_EcoTypeSystem.AllPackages)
      {
        // Packages without a parent become top-level packages of the type system.
        if (((IModelElement)p).Package == null)
          m_EcoTypeSystem.AddPackage(p);
      }

      //
      // Resolve bi-directional associations
      //
      foreach (AssociationLink info in m_UnresolvedAssociationEnds)
      {
        // Named ends resolve against every association read so far, whatever package declared it.
        UmlAssociation assoc = m_EcoTypeSystem.Associations.GetItemByName(info.Association) as UmlAssociation;
        if (assoc == null)
        {
          throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sAssociationEndRefersToUnknownAssociation(info.AssociationEnd.Owner.Name, info.AssociationEnd.Name, info.Association)));
        }
        // Index 0 or 1 selects the slot. Any other index fills slot 0 when it is empty and slot 1
        // otherwise.
        if (info.Index == 0 || info.Index == 1)
        {
          assoc.SetEnd(info.Index, info.AssociationEnd);
        }
        else
        {
          if (assoc[0] == null)
            assoc.SetEnd(0, info.AssociationEnd);
          else
            assoc.SetEnd(1, info.AssociationEnd);

        }
      }

      //
      // Resolve unidirectional associations
      //
      foreach (NonNavigableAssociationEndData info in m_UnresolvedNonNaviagableAssociationEnds)
      {
        // This runs after the named ends are attached, because CreateNonnavigableAssociationEnd
        // takes its class from an end that already exists.
        CreateNonnavigableAssociationEnd(info.Type_, info.EndAttributes, info.Association);
      }

      //
      // Handle old-fashioned association-classes
      //
      foreach (AssociationClassLink info in m_UnresolvedAssociationClasses)
      {
        // Links association classes that named their association by string, in both directions.
        UmlAssociation assoc = m_EcoTypeSystem.Associations.GetItemByName(info.Association) as UmlAssociation;
        if (assoc == null)
        {
          throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sClassRefersToUnknownAssociation(info.Class_.Name, info.Association)));
        }
        assoc.AssociationClass = info.Class_;
        info.Class_.AssociationInfo = assoc;
      }

      //
      // Create non-navigable association ends
      //
      foreach (UmlAssociation assoc in m_EcoTypeSystem.AllAssociations)
      {
        // An association with exactly one end gets a non-navigable end in the empty slot, built
        // from the other end's Class_. It is named Owner__End: an end "Orders" owned by "Customer"
        // gives "Customer__Orders". The new end is multi-valued, unordered, not aggregated, and
        // copies the existing end's visibility. An association with no ends throws.
        for (int i = 0; i <= 1; ++i)
        {
          AssociationEndNormal thisEnd = assoc[i];
          AssociationEndNormal otherEnd = assoc[1 - i];
          if (thisEnd == null)
          {
            if (otherEnd == null)
            {
              throw new InvalidOperationException(String.Format(
                CultureInfo.CurrentCulture,
                InterfacesStringRes.sAssociationHasNoEnds(assoc.Name)));
            }
            else
            {
              thisEnd = new AssociationEndNormal(otherEnd.Class_ as UmlClass,
                otherEnd.Owner.Name + "__" + otherEnd.Name);
              thisEnd.Visibility = otherEnd.Visibility;
              thisEnd.Multiplicity = MultiplicityImpl.Multi;
              thisEnd.Ordering = OrderingKind.Unordered;
              thisEnd.Aggregation = AggregationKind.None;
              thisEnd.IsNavigable = false;
              thisEnd.LoopbackIndex = -1;
              assoc.SetEnd(i, thisEnd);
            }
          }
        }
      }

      // Every converted class must have been reached as an ownedElement of some package.
      foreach (ClassData data in m_ClassByType.Values)
      {
        if (!data.FoundInPackage)
        {
          throw new InvalidOperationException(String.Format(
                CultureInfo.CurrentCulture,
                InterfacesStringRes.sClassNotInIncludedPackage(data.UmlClass.ObjectType.FullName, ecospacename)));
        }
      }

      // Equal counts mean every association was declared in a package. Otherwise the package-owned
      // types are removed, and the first remaining type is reported.
      if (m_PackageAssociations.Count != m_AssociationByType.Count)
      {
        foreach (Type a in m_PackageAssociations)
          m_AssociationByType.Remove(a);

        foreach (Type notInPackage in m_AssociationByType.Keys)
        {
          throw new InvalidOperationException(String.Format(
                CultureInfo.CurrentCulture,
                InterfacesStringRes.sAssociationNotInIncludedPackage(notInPackage.FullName, ecospacename)));

        }
      }

      // Parameters are built last because ResolveType needs m_ClassByType to hold every class.
      foreach (Method method in m_MethodsToScanForParameters)
      {
        BuildParameters(method);
      }

      m_EcoTypeSystem.Ecoify();

      if (m_EcoTypeSystem.IsBrowsable)
      {
        foreach (ClassData data in m_ClassByType.Values)
        {
          if (data.StateMachineTransports.Count > 0)
          {
            // The first transport's Name names the state machine, and all transports are read into
            // the class.
            StateMachineReader.Read(data.StateMachineTransports[0].Name, data.StateMachineTransports, data.UmlClass);
          }
        }
        m_EcoTypeSystem.PropagateStateMachines();
      }
      //
      // Install the standard type converter
      //
      StdTypeConverterInstaller.Install(m_EcoTypeSystem);
    }

    /// <summary>
    /// Builds a non-navigable end for a nested end type. Its class is the ClassOfOppositeEnd of the
    /// first existing end in the association. It throws if the association has no end, and records
    /// an error if that class is null.
    /// </summary>
    private void CreateNonnavigableAssociationEnd(Type t, CustomAttributeCracker endAttributes, UmlAssociation association)
    {
      UmlClass class_;
      if (association[0] != null)
        class_ = association[0].ClassOfOppositeEnd as UmlClass;
      else if (association[1] != null)
        class_ = association[1].ClassOfOppositeEnd as UmlClass;
      else
        throw new InvalidOperationException(String.Format(
              CultureInfo.CurrentCulture,
              InterfacesStringRes.sAssociationOnlyHasOneNonnavigableEnd(association.Name)));
      if (class_ == null)
        m_EcoTypeSystem.InitializationError(false, "Invalid unidirectional association. dangling reference?: {0}, id: {1}", association.Name, association.Id);
      else
      {
        AssociationEndNormal end_ = new AssociationEndNormal(class_, t.Name);
        GetTaggedValues(t, endAttributes, end_);

        // Multi is set before the meta attributes are read, so an explicit multiplicity attribute
        // overrides it.
        end_.Multiplicity = MultiplicityImpl.Multi;
        ReadAssociationEndUmlAttributes(t, endAttributes, end_);

        end_.IsNavigable = false;
        end_.Visibility = VisibilityKind.VISIBILITY_PRIVATE;
        end_.LoopbackIndex = -1;
      }
    }

    /// <summary>
    /// Creates a UmlAssociation named after the type and registers it in m_AssociationByType.
    /// Tagged values are copied only for plain associations; for an association class, ConvertClass
    /// already copied them to the class.
    /// </summary>
    private UmlAssociation ConvertAssociation(Type a, CustomAttributeCracker attributes)
    {
      UmlAssociation assoc = new UmlAssociation(a.Name, m_EcoTypeSystem);
      if (attributes.UmlElement != null)
      {
        assoc.Id = attributes.UmlElement.Id;
      }
      if (attributes.UmlElement.MetaType == Meta_Association)
      {
        GetTaggedValues(a, attributes, assoc);
      }
      m_AssociationByType[a] = assoc;
      return assoc;
    }

    /// <summary>
    /// Creates a Method with its visibility and an optional precondition taken from the
    /// Precondition tagged value. It is queued so its parameters are built once all classes exist.
    /// </summary>
    private void ConvertMethod(MethodInfo mi, CustomAttributeCracker attributes, UmlClass class_)
    {
      Method method = new Method(class_, mi.Name);
      method.MethodInfo = mi;
      method.Id = attributes.UmlElement.Id;
      ReadMethodUmlAttributes(mi, attributes, method);
      GetTaggedValues(mi, attributes, method);
      ITaggedValue precPV = method.TaggedValues.GetItemByTag(EcoTaggedValues.Precondition.Tag);
      if (!String.IsNullOrEmpty(precPV.Value))
        method.Precondition = new OclExpression(precPV.Value);

      if (mi.IsPublic)
        method.Visibility = VisibilityKind.VISIBILITY_PUBLIC;
      else if (mi.IsPrivate)
        method.Visibility = VisibilityKind.VISIBILITY_PRIVATE;
      else
        method.Visibility = VisibilityKind.VISIBILITY_PROTECTED;

      m_MethodsToScanForParameters.Add(method);
    }

    public static void ReadMethodUmlAttributes(MethodInfo mi, CustomAttributeCracker Attributes, Method Method)
    {
      foreach (UmlMetaAttributeAttribute mattr in Attributes.MetaAttributes)
      {
        // The isQuery value is unboxed as bool.
        if (mattr.Name == Attribute_isQuery)
          Method.IsQuery = (bool)mattr.Value;
      }
    }
    private UmlClass GetClass(Type c, CustomAttributeCracker Attributes)
    {
      ClassData data = GetClassData(c, Attributes);
      return data != null ? data.UmlClass : null;
    }

    /// <summary>
    /// ICollection&lt;T&gt;, IEnumerable&lt;T&gt; and IList&lt;T&gt; (matched by name) are
    /// unwrapped to T, resolved, and wrapped again as that type's CollectionType. For example,
    /// IList&lt;Person&gt; gives Person's collection type. Types that are neither model classes nor
    /// valid attribute types give null.
    /// </summary>
    private IClassifier ResolveType(Type t)
    {
      IClassifier type;
      ClassData data;
      bool collect = t.Name == "ICollection`1" ||
                     t.Name == "IEnumerable`1" ||
                     t.Name == "IList`1";
      if (collect)
        t = t.GetGenericArguments()[0];


      if (m_ClassByType.TryGetValue(t, out data))
        type = data.UmlClass;
      else
      {
        if (UmlRtSupport.IsValidEcoAttributeType(t))
          type = m_EcoTypeSystem.GetEnsuredSimpleType(t);
        else
          type = null;
      }
      if (type != null && collect)
        type = type.CollectionType;
      return type;
    }



    /// <summary>
    /// Adds one Parameter per .NET parameter, with out parameters marked PDK_OUT and all others
    /// PDK_IN. A parameter or non-void return type that ResolveType cannot map makes the method not
    /// EcoCallable.
    /// </summary>
    private void BuildParameters(Method method)
    {
      bool IsEcoCallable = true;

      Parameter par;
        MethodInfo mi;
        bool isFunction = true;
          mi = method.MethodInfo;
          foreach (ParameterInfo pi in mi.GetParameters())
          {
            par = new Parameter(pi.Name);
            if (pi.IsOut)
            {
              isFunction = false;
              par.Kind = ParameterDirectionKind.PDK_OUT;
            }
            else
            {
              par.Kind = ParameterDirectionKind.PDK_IN;
            }
            par.Type = ResolveType(pi.ParameterType);
            if (par.Type == null)
              IsEcoCallable = false;
            method.AddParameter(par);
          }
          if (mi.ReturnType != typeof(void))
          {
            method.ReturnType = ResolveType(mi.ReturnType);
            if (method.ReturnType == null)
              IsEcoCallable = false;
          }
        method.IsEcoCallable = IsEcoCallable;
    }

    /// <summary>
    /// Always returns the new type system. Any exception during conversion is recorded on it
    /// through InitializationError instead of propagating.
    /// </summary>
    public EcoTypeSystem Convert(IEnumerable<Type> packages, string ecoSpaceName)
    {
      m_EcoTypeSystem = new EcoTypeSystem(ecoSpaceName);
      try
      {
        DoConvert(packages, ecoSpaceName);
      }
      catch (Exception ex)
      {
        m_EcoTypeSystem.InitializationError(false, "Exception {0} thrown by ReflectionReader", ex.ToString());
      }
      return m_EcoTypeSystem;
    }

    public EcoTypeSystem Convert(Type ecoSpaceType)
    {
      // The model name comes from the EcoSpaceAttribute on the space type, with "ECOModel" as the
      // default.
      m_EcoTypeSystem = new EcoTypeSystem(EnsuredModelName(Attribute.GetCustomAttribute(ecoSpaceType, typeof(EcoSpaceAttribute)) as EcoSpaceAttribute));
      try
      {
        DoConvert(ecoSpaceType);
      }
      catch (Exception ex)
      {
        m_EcoTypeSystem.InitializationError(false, "Exception {0} thrown by ReflectionReader", ex.ToString());
      }
      return m_EcoTypeSystem;
    }

    /// <summary>
    /// Converted classes keyed by their .NET type; every class is converted exactly once through
    /// this table.
    /// </summary>
    private Dictionary<Type, ClassData> m_ClassByType = null;
    private Dictionary<Type, UmlAssociation> m_AssociationByType = null;
    /// <summary>
    /// Types declared as associations or association classes inside packages, compared against
    /// m_AssociationByType at the end of DoConvert.
    /// </summary>
    private List<Type> m_PackageAssociations = null;
    /// <summary>
    /// Ends and association classes that named their association by string, plus nested
    /// non-navigable end types, all waiting for the resolve passes.
    /// </summary>
    private List<AssociationLink> m_UnresolvedAssociationEnds = null;
    private List<NonNavigableAssociationEndData> m_UnresolvedNonNaviagableAssociationEnds = null;
    private List<AssociationClassLink> m_UnresolvedAssociationClasses = null;
    private List<Method> m_MethodsToScanForParameters = null;
    private EcoTypeSystem m_EcoTypeSystem = null;

    /// <summary>
    /// Attribute crackers keyed by member. Unlike the tables above, this cache is not reset between
    /// conversions.
    /// </summary>
    private Dictionary<MemberInfo, CustomAttributeCracker> crackerdic = new Dictionary<MemberInfo, CustomAttributeCracker>();

    private static Dictionary<string, DateTime> m_LastCodeGenTimeStamps = new Dictionary<string, DateTime>();

  }
}
