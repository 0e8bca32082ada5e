using System;
using System.Collections;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Puts values read from outside straight into the cache. Members are named by name, by
	/// loopback index or by feature; the values go in as fetched values, not as changes.
	/// </summary>
	public interface ICacheContentService
	{
		/// <summary>
		/// Puts the value of the attribute of that name into the object.
		/// </summary>
		void SetAttribute(IObject obj, string attributeName, object value);

		/// <summary>
		/// Puts the value of the attribute at the loopback index into the object.
		/// </summary>
		void SetAttribute(IObject obj, int loopbackIndex, object value);

		/// <summary>
		/// Puts the value of the attribute into the object.
		/// </summary>
		void SetAttribute(IObject obj, IAttribute attribute, object value);

		/// <summary>
		/// Links obj to value through the single association end of that name, at orderNo.
		/// </summary>
		void SetSinglelink(IObject obj, string attributeName, IObject value, int orderNo);

		/// <summary>
		/// Links obj to value through the single association end, at orderNo.
		/// </summary>
		void SetSinglelink(IObject obj, IAssociationEnd assocEnd, IObject value, int orderNo);

		/// <summary>
		/// Links obj to value through the single association end at the loopback index.
		/// </summary>
		void SetSinglelink(IObject obj, int loopbackIndex, IObject value, int orderNo);

		/// <summary>
		/// Links obj to the objects of value through the multi association end of that name.
		/// </summary>
		void SetMultilink(IObject obj, string assocEndName, IEnumerable value);

		/// <summary>
		/// Links obj to the objects of value through the multi association end.
		/// </summary>
		void SetMultilink(IObject obj, IAssociationEnd assocEnd, IEnumerable value);

		/// <summary>
		/// Links obj to the objects of value through the multi association end at the loopback
		/// index.
		/// </summary>
		void SetMultilink(IObject obj, int loopbackIndex, IEnumerable value);

		/// <summary>
		/// Links obj through the multi association end of that name to the pairs of value: each
		/// pair is the link object and the object at the other end.
		/// </summary>
		void SetIndirectMultilink(IObject obj, string assocEndName, IEnumerable value);

		/// <summary>
		/// As the overload by name, for the association end.
		/// </summary>
		void SetIndirectMultilink(IObject obj, IAssociationEnd assocEnd, IEnumerable value);

		/// <summary>
		/// As the overload by name, for the association end at the loopback index.
		/// </summary>
		void SetIndirectMultilink(IObject obj, int loopbackIndex, IEnumerable value);

		/// <summary>
		/// Links obj through the single association end of that name to the pair of value: the
		/// link object and the object at the other end.
		/// </summary>
		void SetIndirectSinglelink(IObject obj, string assocEndName, IObjectPair value);

		/// <summary>
		/// As the overload by name, for the association end.
		/// </summary>
		void SetIndirectSinglelink(IObject obj, IAssociationEnd assocEnd, IObjectPair value);

		/// <summary>
		/// As the overload by name, for the association end at the loopback index.
		/// </summary>
		void SetIndirectSinglelink(IObject obj, int loopbackIndex, IObjectPair value);

		/// <summary>
		/// Marks the multi-link of that name as current, as if it had been fetched.
		/// </summary>
		void SetMultilinkCurrent(IObject obj, string assocEndName);

		/// <summary>
		/// Marks the multi-link as current, as if it had been fetched.
		/// </summary>
		void SetMultilinkCurrent(IObject obj, IAssociationEnd assocEnd);

		/// <summary>
		/// Marks the multi-link at the loopback index as current.
		/// </summary>
		void SetMultilinkCurrent(IObject obj, int loopbackIndex);

		/// <summary>
		/// The object of the class with that key, made known to the cache when it is not yet.
		/// </summary>
		IObjectInstance GetObject(object key, IClass c);

		/// <summary>
		/// As the IClass overload, for the class that maps to the .NET type.
		/// </summary>
		IObjectInstance GetObject(object key, Type t);

		/// <summary>
		/// As the IClass overload, for the class of that name.
		/// </summary>
		IObjectInstance GetObject(object key, string className);

		/// <summary>
		/// The typed object of the class that maps to T with that key.
		/// </summary>
		T GetObject<T>(object key) where T : class;

		/// <summary>
		/// The key of a saved object.
		/// </summary>
		object GetKey(IObject obj);

		/// <summary>
		/// Marks the extent of the class as current: all its objects are in the cache.
		/// </summary>
		void SetExtentCurrent(IClass c);

		/// <summary>
		/// As the IClass overload, for the class that maps to the .NET type.
		/// </summary>
		void SetExtentCurrent(Type t);

		/// <summary>
		/// As the IClass overload, for the class of that name.
		/// </summary>
		void SetExtentCurrent(string className);

		/// <summary>
		/// Puts the contents of the data block into the cache.
		/// </summary>
		void ApplyDatablock(Datablock datablock);
	}
}
