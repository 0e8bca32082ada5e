namespace Eco.Ocl.Impl
{
  using Eco.Ocl.Support;
  using Eco.UmlRt;

  /// <summary>
  /// An OCL type. Most stand for a classifier of the model and conform as it does (a class to its
  /// super classes, a simple type to the types it converts to on assignment, a collection to the
  /// collections of its element's super types and to the generic collection). The others have no
  /// classifier: Any (everything conforms to it), Type (of type literals), the untyped
  /// enumeration literal (conforms to every enumeration), Object (every class conforms to it)
  /// and collections of these.
  /// </summary>
  public class OclTypeImpl : IOclType
  {
    private static readonly OclTypeImpl s_AnyType = new OclTypeImpl(OclTypeKind.Any, null);
    private static readonly OclTypeImpl s_TypeType = new OclTypeImpl(OclTypeKind.Type, null);
    private static readonly OclTypeImpl s_EnumLiteralType = new OclTypeImpl(OclTypeKind.EnumLiteral, null);
    private static readonly OclTypeImpl s_ObjectType = new OclTypeImpl(OclTypeKind.Object, null);

    private readonly OclTypeKind m_Kind;
    private readonly IClassifier m_Classifier;
    private readonly IOclType m_ElementType;
    private IOclType m_CollectionType;

    /// <summary>
    /// The type of a classifier of the model.
    /// </summary>
    public OclTypeImpl(IClassifier classifier)
    {
      if (classifier == null)
        throw new System.ArgumentNullException("classifier");
      m_Kind = OclTypeKind.Classifier;
      m_Classifier = classifier;
    }

    private OclTypeImpl(OclTypeKind kind, IOclType elementType)
    {
      m_Kind = kind;
      m_ElementType = elementType;
    }

    /// <summary>
    /// The type every type conforms to.
    /// </summary>
    public static IOclType AnyType()
    {
      return s_AnyType;
    }

    /// <summary>
    /// The type of type literals.
    /// </summary>
    public static IOclType TypeType()
    {
      return s_TypeType;
    }

    /// <summary>
    /// The type of an enumeration literal whose enumeration is not known yet.
    /// </summary>
    public static IOclType EnumLiteralType()
    {
      return s_EnumLiteralType;
    }

    /// <summary>
    /// The type every class conforms to.
    /// </summary>
    public static IOclType ObjectType()
    {
      return s_ObjectType;
    }

    public OclTypeKind Kind
    {
      get { return m_Kind; }
    }

    public IClassifier UMLType
    {
      get { return m_Classifier; }
    }

    public IOclType ElementType
    {
      get
      {
        if (m_Kind == OclTypeKind.Collection)
          return m_ElementType;
        ICollectionType collectionType = m_Classifier as ICollectionType;
        if (collectionType == null)
          return null;
        if (collectionType.ElementType == null)
          return s_AnyType;
        return new OclTypeImpl(collectionType.ElementType);
      }
    }

    public IOclType CollectionType
    {
      get
      {
        if (m_CollectionType == null)
        {
          if (m_Classifier != null)
            m_CollectionType = new OclTypeImpl(m_Classifier.CollectionType);
          else
            m_CollectionType = new OclTypeImpl(OclTypeKind.Collection, this);
        }
        return m_CollectionType;
      }
    }

    public bool HasUmlType()
    {
      return m_Classifier != null;
    }

    public string Name()
    {
      switch (m_Kind)
      {
        case OclTypeKind.Classifier:
          return m_Classifier.Name;
        case OclTypeKind.Collection:
          return "Collection(" + m_ElementType.Name() + ")";
        default:
          return m_Kind.ToString();
      }
    }

    public override string ToString()
    {
      return Name();
    }

    public bool IsSameType(IOclType other)
    {
      OclTypeImpl o = other as OclTypeImpl;
      if (o == null || o.m_Kind != m_Kind)
        return false;
      switch (m_Kind)
      {
        case OclTypeKind.Classifier:
          return m_Classifier == o.m_Classifier || m_Classifier.IsSame(o.m_Classifier);
        case OclTypeKind.Collection:
          return m_ElementType.IsSameType(o.m_ElementType);
        default:
          return true;
      }
    }

    public bool ConformsTo(IOclType other)
    {
      OclTypeImpl o = other as OclTypeImpl;
      if (o == null)
        return false;
      if (o.m_Kind == OclTypeKind.Any)
        return true;
      switch (m_Kind)
      {
        case OclTypeKind.Classifier:
          switch (o.m_Kind)
          {
            case OclTypeKind.Classifier:
              return m_Classifier.ConformsTo(o.m_Classifier);
            case OclTypeKind.Object:
              return m_Classifier is IClass;
            case OclTypeKind.Collection:
              return IsListType() && ElementType.ConformsTo(o.m_ElementType);
            default:
              return false;
          }
        case OclTypeKind.Collection:
          return o.IsListType() && m_ElementType.ConformsTo(o.ElementType);
        case OclTypeKind.EnumLiteral:
          return o.IsEnumType();
        default:
          // Any, Type and Object conform to themselves only.
          return o.m_Kind == m_Kind;
      }
    }

    public IOclType LeastCommonType(IOclType other)
    {
      if (other == null)
        return s_AnyType;
      if (ConformsTo(other))
        return other;
      if (other.ConformsTo(this))
        return this;
      if (m_Classifier != null && other.HasUmlType())
      {
        IClassifier common = m_Classifier.LeastCommonType(other.UMLType);
        if (common != null)
          return new OclTypeImpl(common);
      }
      if (IsObjectType() && other.IsObjectType())
        return s_ObjectType;
      return s_AnyType;
    }

    public bool IsListType()
    {
      return m_Kind == OclTypeKind.Collection || m_Classifier is ICollectionType;
    }

    public bool IsEnumType()
    {
      return m_Kind == OclTypeKind.EnumLiteral || m_Classifier is IEnumerationType;
    }

    public bool IsFeaturedType()
    {
      return m_Classifier is IFeaturedType;
    }

    public bool IsPrimitiveType()
    {
      return m_Classifier is ISimpleType && !(m_Classifier is IEnumerationType);
    }

    public bool IsObjectType()
    {
      return m_Kind == OclTypeKind.Object || m_Classifier is IClass;
    }

    public bool IsSimpleType()
    {
      return m_Kind == OclTypeKind.EnumLiteral || m_Classifier is ISimpleType;
    }

    /// <summary>
    /// The type system keeps one collection type for each element type, so the bag, set,
    /// sequence and ordered set of a collection's elements are that collection's type.
    /// </summary>
    public IOclType BagType()
    {
      return IsListType() ? this : CollectionType;
    }

    public IOclType SetType()
    {
      return IsListType() ? this : CollectionType;
    }

    public IOclType SequenceType()
    {
      return IsListType() ? this : CollectionType;
    }

    public IOclType OrderedSetType()
    {
      return IsListType() ? this : CollectionType;
    }
  }
}
