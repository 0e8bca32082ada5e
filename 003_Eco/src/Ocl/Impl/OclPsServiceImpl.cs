namespace Eco.Ocl.Impl
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Services;

  /// <summary>
  /// The OCL PS service of an EcoSpace. The expression is evaluated by the EcoSpace's OCL
  /// service; the extents it reads (allInstances) come from the extent service, which fetches the
  /// stored objects, so the answer holds the stored objects as well as the new ones. The objects of
  /// the value are returned in a new list, cut to the offset and the number of answers asked for.
  /// </summary>
  public class OclPsServiceImpl : IOclPsService, IOclPsTypeService
  {
    private readonly IEcoServiceProvider m_ServiceProvider;

    /// <param name="serviceProvider">Gives the OCL service and the variable factory.</param>
    public OclPsServiceImpl(IEcoServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");
      m_ServiceProvider = serviceProvider;
    }

    public IObjectList Execute(IObject root, string expression)
    {
      return Execute(root, null, expression, -1, 0);
    }

    public IObjectList Execute(IObject root, IExternalVariableList variables, string expression, int maxAnswers, int offset)
    {
      if (expression == null)
        throw new ArgumentNullException("expression");
      IOclService ocl = m_ServiceProvider.GetEcoService<IOclService>();
      IVariableFactoryService variableFactory = m_ServiceProvider.GetEcoService<IVariableFactoryService>();
      IElement value = variables == null ? ocl.Evaluate(root, expression) : ocl.Evaluate(root, expression, variables);
      IObjectList result = variableFactory.CreateUntypedObjectList(false);
      int index = 0;
      foreach (IObjectInstance obj in ObjectsOf(value))
      {
        if (index++ < offset)
          continue;
        if (maxAnswers >= 0 && result.Count >= maxAnswers)
          break;
        result.Add(obj);
      }
      return result;
    }

    /// <summary>
    /// The objects of a value: the elements of an object list or of a collection of objects, or
    /// the one object of a reference (none for the null reference).
    /// </summary>
    private static System.Collections.Generic.IEnumerable<IObjectInstance> ObjectsOf(IElement value)
    {
      IObjectList list = value as IObjectList;
      if (list != null)
        return list;
      IElementCollection collection = value as IElementCollection;
      if (collection != null && collection.UmlCollectionType.ElementType is Eco.UmlRt.IClass)
      {
        System.Collections.Generic.List<IObjectInstance> objects = new System.Collections.Generic.List<IObjectInstance>();
        foreach (IElement element in collection)
          objects.Add(((IObject)element).ObjectInstance);
        return objects;
      }
      IObject obj = value as IObject;
      if (obj != null)
      {
        if (obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
          return new IObjectInstance[0];
        return new IObjectInstance[] { obj.ObjectInstance };
      }
      throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sIsNotA(value == null ? "null" : value.UmlType.Name, "collection of objects"));
    }
  }
}
