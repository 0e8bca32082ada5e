namespace Eco.Ocl.Impl
{
  using System;
  using System.Globalization;
  using Eco.FrameworkImpl.Ocl;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.Services;
  using Eco.UmlRt;
  using Eco.UmlRt.Impl;

  /// <summary>
  /// What the checker and the operations use of the model and of the EcoSpace: the type system,
  /// the basic OCL types over its simple types (Boolean, Integer, Int64, Real, String, DateTime,
  /// TimeSpan; they are added to the type system if the model does not use them), and the
  /// making and reading of values through the services of the service provider.
  /// </summary>
  public class OclSupport : IOclOperationSupport
  {
    private readonly IEcoTypeSystem m_Model;
    private readonly IEcoServiceProvider m_ServiceProvider;
    private readonly IOclType m_BooleanType;
    private readonly IOclType m_IntegerType;
    private readonly IOclType m_Int64Type;
    private readonly IOclType m_RealType;
    private readonly IOclType m_StringType;
    private readonly IOclType m_DateTimeType;
    private readonly IOclType m_TimeSpanType;
    private readonly IOclType m_ListType;

    /// <summary>
    /// Support over the model; the service provider gives the variable factory and the other
    /// services that evaluation uses.
    /// </summary>
    public OclSupport(IEcoTypeSystem model, IEcoServiceProvider serviceProvider)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      m_Model = model;
      m_ServiceProvider = serviceProvider;
      m_BooleanType = BasicType(typeof(bool));
      m_IntegerType = BasicType(typeof(int));
      m_Int64Type = BasicType(typeof(long));
      m_RealType = BasicType(typeof(double));
      m_StringType = BasicType(typeof(string));
      m_DateTimeType = BasicType(typeof(DateTime));
      m_TimeSpanType = BasicType(typeof(TimeSpan));
      // The numeric types added above are joined by the standard conversions (Integer to Real...).
      EcoTypeSystem typeSystem = model as EcoTypeSystem;
      if (typeSystem != null)
        StdTypeConverterInstaller.Install(typeSystem);
      m_ListType = new OclTypeImpl(model.PredefinedTypes.GenericCollectionType);
    }

    private IOclType BasicType(Type type)
    {
      IClassifier classifier;
      EcoTypeSystem typeSystem = m_Model as EcoTypeSystem;
      if (typeSystem != null)
        classifier = typeSystem.GetEnsuredSimpleType(type);
      else
        classifier = m_Model.GetClassifierByType(type);
      if (classifier == null)
        throw EBoldOCLInternalError.CreateFmt("The model has no type for {0}", type.FullName);
      return new OclTypeImpl(classifier);
    }

    public IEcoTypeSystem Model
    {
      get { return m_Model; }
    }

    public IOclType AnyType
    {
      get { return OclTypeImpl.AnyType(); }
    }

    public IOclType TypeType
    {
      get { return OclTypeImpl.TypeType(); }
    }

    public IOclType BooleanType
    {
      get { return m_BooleanType; }
    }

    public IOclType IntegerType
    {
      get { return m_IntegerType; }
    }

    public IOclType Int64Type
    {
      get { return m_Int64Type; }
    }

    public IOclType RealType
    {
      get { return m_RealType; }
    }

    public IOclType StringType
    {
      get { return m_StringType; }
    }

    public IOclType DateTimeType
    {
      get { return m_DateTimeType; }
    }

    public IOclType TimeSpanType
    {
      get { return m_TimeSpanType; }
    }

    public IOclType EnumLiteralType
    {
      get { return OclTypeImpl.EnumLiteralType(); }
    }

    public IOclType ObjectType
    {
      get { return OclTypeImpl.ObjectType(); }
    }

    public IOclType ListType
    {
      get { return m_ListType; }
    }

    public IOclType StringListType
    {
      get { return m_StringType.CollectionType; }
    }

    public IOclType TimeSpanListType
    {
      get { return m_TimeSpanType.CollectionType; }
    }

    public IOclType GetOclTypeFor(IClassifier classifier)
    {
      if (classifier == null)
        throw new ArgumentNullException("classifier");
      return new OclTypeImpl(classifier);
    }

    /// <summary>
    /// A new constant from the variable factory; a type without a classifier (Any) takes the
    /// classifier of the value's .NET type.
    /// </summary>
    public IElement CreateNewConstant(IOclType type, object value)
    {
      if (type != null && type.HasUmlType())
        return VariableFactory.CreateConstant(type.UMLType, value);
      return VariableFactory.CreateConstant(value);
    }

    public IElement CreateNewVariable(IOclType type)
    {
      if (type == null || !type.HasUmlType())
        throw EBoldOCLInternalError.CreateFmt("Can not create a variable of type {0}", type == null ? "(null)" : type.Name());
      return VariableFactory.CreateVariable(type.UMLType);
    }

    /// <summary>
    /// The element's value converted to the type by the element's own type, as an assignment
    /// would convert it (an Integer to a Real...).
    /// </summary>
    public object ConvertElement(IOclType type, IElement element)
    {
      if (element == null)
        return null;
      object value = element.AsObject;
      if (value == null || type == null || !type.HasUmlType())
        return value;
      IClassifier fromType = element.UmlType;
      if (fromType == null || fromType == type.UMLType || fromType.IsSame(type.UMLType))
        return value;
      return fromType.ConvertAsObject(value, type.UMLType);
    }

    public void MakeNewBoolean(IOclValue result, bool value)
    {
      if (result == null)
        throw new ArgumentNullException("result");
      result.SetOwnedElement(CreateNewConstant(m_BooleanType, value));
    }

    /// <summary>
    /// The value's element if it is a list, else the element read as a list.
    /// </summary>
    public IElementCollection GetAsList(IOclValue value)
    {
      if (value == null || value.Element == null)
        return null;
      IElementCollection list = value.Element as IElementCollection;
      if (list == null)
        list = value.Element.GetAsCollection();
      return list;
    }

    /// <summary>
    /// The value's element converted to Integer; a null value is an error.
    /// </summary>
    public int GetAsInteger(IOclValue value)
    {
      object result = value == null ? null : ConvertElement(m_IntegerType, value.Element);
      if (result == null)
        throw new EBoldOCLError("An Integer value is null");
      return Convert.ToInt32(result, CultureInfo.InvariantCulture);
    }

    public IEcoServiceProvider ServiceProvider
    {
      get { return m_ServiceProvider; }
    }

    public IVariableFactoryService VariableFactory
    {
      get { return GetService<IVariableFactoryService>(); }
    }

    public IOclService OclService
    {
      get { return GetService<IOclService>(); }
    }

    public IExtentService ExtentService
    {
      get { return GetService<IExtentService>(); }
    }

    private T GetService<T>() where T : class
    {
      if (m_ServiceProvider == null)
        throw EBoldOCLInternalError.CreateFmt("No service provider for the {0}", typeof(T).Name);
      T service = m_ServiceProvider.GetEcoService<T>();
      if (service == null)
        throw EBoldOCLInternalError.CreateFmt("The service provider has no {0}", typeof(T).Name);
      return service;
    }
  }
}
