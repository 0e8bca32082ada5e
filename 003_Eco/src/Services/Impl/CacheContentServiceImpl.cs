/*
 * Writes attribute and link values into the object cache and looks objects up by key, translating
 * objects into locators for the fetch handler and the cache. Each setter has three overloads:
 * member by name, member by loopback index, and member object. The first two resolve the member
 * and cast it with `as` before calling the third. Lookup by key builds a DefaultId from the key
 * and the class's internal index, gets a locator for it from the cache, and asks the object
 * representation provider for the object. The constructor sets none of the three collaborator
 * properties; they must be assigned before these methods are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Handles;
using Eco.Services;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.Interfaces;
using Eco.Cache;
using Eco.Framework;

namespace Eco.Services.Impl
{
  public class CacheContentServiceImpl : EcoSpacePartWithTypeSystem, ICacheContentService
  {
    #region Private variables
    IObjectRepresentationProvider m_ObjRepProv = null;
    IFetchHandler m_FetchHandler = null;
    ICache m_Cache = null;
    #endregion

    public IObjectRepresentationProvider ObjectRepresentationProvider
    {
      get { return m_ObjRepProv; }
      set { m_ObjRepProv = value; }
    }

    /// <summary>
    /// A handler to which the requests are submitted after they are converted into the Eco Data Representation format.
    /// </summary>
    public IFetchHandler FetchHandler
    {
      get { return m_FetchHandler; }
      set { m_FetchHandler = value; }
    }

    public ICache Cache
    {
      get { return m_Cache; }
      set { m_Cache = value; }
    }

    public CacheContentServiceImpl(IEcoTypeSystem typeSystem)
      : base(typeSystem)
    {
    }

    /// <summary>
    /// An unknown name and a classifier that is not a class both throw ArgumentException.
    /// </summary>
    private IClass GetClassByName(string className)
    {
      IClassifier c = TypeSystem.GetClassifierByName(className);
      if (c == null)
        throw new ArgumentException(InterfacesStringRes.sUnknownClassifier(className));
      if (!(c is IClass))
        throw new ArgumentException(InterfacesStringRes.sClassifierIsNotAClass(className));
      return c as IClass;
    }

    private IStructuralFeature GetStructuralFeatureByName(IObject obj, string name)
    {
      // Looks the name up in the object's own class; a name that is not found throws
      // ArgumentException.
      IStructuralFeature sf = obj.UmlClass.AllStructuralFeatures.GetItemByName(name);
      if (sf == null)
        throw new ArgumentException(InterfacesStringRes.sUnknownMember(obj.UmlClass.Name,name));
      return sf;
    }

    private IStructuralFeature GetStructuralFeatureByLoopbackIndex(IObject obj, int loopbackIndex)
    {
      // The loopback index is converted to an index in AllStructuralFeatures; no range check is
      // made here.
      int sfIndex = obj.UmlClass.GetStructuralFeatureIndexByLoopbackIndex(loopbackIndex);
      return obj.UmlClass.AllStructuralFeatures[sfIndex];
    }

    #region ICacheContentService Members

    public void SetAttribute(IObject obj,string attributeName,object value)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, attributeName);
      // The `as` cast yields null when the named member is not an attribute, and that null is
      // passed on.
      SetAttribute(obj,sf as IAttribute,value);
    }
    public void SetAttribute(IObject obj, int loopbackIndex, object value)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetAttribute(obj, sf as IAttribute, value);
    }
    public void SetAttribute(IObject obj,IAttribute attribute,object value)
    {
      // Only the object is converted to a locator; the value is passed on unchanged.
      FetchHandler.ApplyAttributeValue(GetLocator(obj), attribute, value);
    }

    public void SetSinglelink(IObject obj, string attributeName, IObject value, int orderNo)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, attributeName);
      SetSinglelink(obj,sf as IAssociationEnd,value, orderNo);
    }
    public void SetSinglelink(IObject obj, IAssociationEnd assocEnd, IObject value, int orderNo)
    {
      // GetLocator turns a null value into a null locator, which is passed on as it is.
      FetchHandler.ApplySinglelink(GetLocator(obj), assocEnd, GetLocator(value), orderNo);
    }
    public void SetSinglelink(IObject obj, int loopbackIndex, IObject value, int orderNo)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetSinglelink(obj, sf as IAssociationEnd, value, orderNo);
    }

    public void SetMultilink(IObject obj,string assocEndName,IEnumerable value)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
      SetMultilink(obj, sf as IAssociationEnd, value);
    }
    public void SetMultilink(IObject obj, IAssociationEnd assocEnd, IEnumerable value)
    {
      // The foreach casts each element to IObject, so an element of another type throws
      // InvalidCastException. Order is kept, and an empty sequence gives an empty list.
      List<Locator> Vals = new List<Locator>();
      foreach (IObject v in value)
        Vals.Add(GetLocator(v));
      FetchHandler.ApplyMultilink(GetLocator(obj), assocEnd, Vals);
    }

    public void SetMultilink(IObject obj, int loopbackIndex, IEnumerable value)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetMultilink(obj, sf as IAssociationEnd, value);
    }

    public void SetIndirectMultilink(IObject obj, string assocEndName, IEnumerable value)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
      SetIndirectMultilink(obj, sf as IAssociationEnd, value);
    }

    public void SetIndirectMultilink(IObject obj, IAssociationEnd assocEnd,IEnumerable value)
    {
      List<LocatorPair> Vals = new List<LocatorPair>();
      // Each element must be an IObjectPair and becomes a locator pair in the same Obj1, Obj2
      // order.
      foreach (IObjectPair v in value)
        Vals.Add(new LocatorPair(GetLocator(v.Obj1), GetLocator(v.Obj2)));
      FetchHandler.ApplyIndirectMultilink(GetLocator(obj), assocEnd, Vals);
    }

    public void SetIndirectMultilink(IObject obj,int loopbackIndex, IEnumerable value)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetIndirectMultilink(obj, sf as IAssociationEnd,value);
    }

    public void SetIndirectSinglelink(IObject obj, string assocEndName, IObjectPair value)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
      SetIndirectSinglelink(obj, sf as IAssociationEnd, value);
    }

    public void SetIndirectSinglelink(IObject obj, IAssociationEnd assocEnd, IObjectPair value)
    {
      FetchHandler.ApplyIndirectSinglelink(GetLocator(obj), assocEnd, new LocatorPair(GetLocator(value.Obj1),GetLocator(value.Obj2)));
    }

    public void SetIndirectSinglelink(IObject obj, int loopbackIndex, IObjectPair value)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetIndirectSinglelink(obj, sf as IAssociationEnd, value);
    }

    public void SetMultilinkCurrent(IObject obj,string assocEndName)
    {
      IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
      SetMultilinkCurrent(obj, sf as IAssociationEnd);
    }

    public void SetMultilinkCurrent(IObject obj, IAssociationEnd assocEnd)
    {
      // Sets the persistence state directly in the cache rather than going through the fetch
      // handler.
      Cache.SetMemberPersistenceState(GetLocator(obj), assocEnd,PersistenceState.Current);
    }
    public void SetMultilinkCurrent(IObject obj,int loopbackIndex)
    {
      IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
      SetMultilinkCurrent(obj, sf as IAssociationEnd);
    }

    public IObjectInstance GetObject(object key, IClass c)
    {
      // The class index is part of the id, so the same key under two classes gives two different
      // ids.
      Locator loc = m_Cache.GetEnsuredLocatorById(new DefaultId(key, c.InternalIndex));
      return GetObject(loc);
    }

    public IObjectInstance GetObject(object key, Type t)
    {
      return GetObject(key, TypeSystem.GetClassByType(t));

    }

    public IObjectInstance GetObject(object key, string className)
    {
        return GetObject(key, GetClassByName(className));
    }

    IObjectInstance GetObject(Locator loc)
    {
      return ObjectRepresentationProvider.IObjectForLocator(loc);
    }

    public T GetObject<T>(object key) where T : class 
    {
      // Yields null when the object is not a T.
      return GetObject(key,typeof(T)).AsObject as T;
    }

    private Locator GetLocator(IObject obj)
    {
      // Null in, null out; the setters rely on this for empty link values.
      if (obj == null)
        return null;
      return ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance);
    }

    public object GetKey(IObject obj)
    {
      Locator loc = GetLocator(obj);
      ObjectId id = Cache.GetIdByLocator(loc);
      // Only DefaultId ids expose a key here; any other id kind throws InvalidOperationException.
      if (id is DefaultId)
        return id.Key;
      throw new InvalidOperationException(InterfacesStringRes.sGetKeyNotValidForUnsavedObjects);
    }

    public void SetExtentCurrent(IClass c)
    {
      Cache.SetExtentCurrent(c);
    }

    public void SetExtentCurrent(Type t)
    {
      SetExtentCurrent(TypeSystem.GetClassByType(t));
    }

    public void SetExtentCurrent(string className)
    {
      SetExtentCurrent(GetClassByName(className));
    }

    public void ApplyDatablock(Datablock datablock)
    {
      // The whole datablock is handed to the fetch handler in one call.
      FetchHandler.ApplyDataBlock(datablock);
    }
    #endregion
  }
}
