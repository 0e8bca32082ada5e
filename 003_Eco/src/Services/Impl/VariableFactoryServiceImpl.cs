using System;
using Eco.Framework;
using Eco.Interfaces;
using Eco.ObjectRepresentation;
using Eco.ObjectRepresentation.Impl;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.Services.Impl
{
	/// <summary>
	/// Makes the values that expressions work on, over the type system of an EcoSpace: constants
	/// and variables of simple types (PrimitiveConstantImpl, PrimitiveVariableImpl), tuples
	/// (TupleImpl), collections (ElementCollectionConstantImpl, ElementCollectionVariableImpl),
	/// object references (the object's IObject, NullObjectImpl, ObjectReferenceVariableImpl),
	/// object lists and variable lists. It is the context of the elements it makes: they find
	/// the services and the current auto-subscriber through it.
	/// </summary>
	public sealed class VariableFactoryServiceImpl : EcoSpacePart, IVariableFactoryService, IElementImplContext
	{
		private readonly IEcoTypeSystem m_TypeSystem;
		private IObjectFactoryService m_ObjectFactoryService;
		private IAutoSubscriptionService m_AutoSubscriptionService;
		private IEcoServiceProvider m_ServiceProvider;

		/// <summary />
		public VariableFactoryServiceImpl(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null) throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
		}

		#region Services

		/// <summary />
		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}

		/// <summary />
		public IObjectFactoryService ObjectFactoryService
		{
			get { return m_ObjectFactoryService; }
			set { m_ObjectFactoryService = value; }
		}

		/// <summary>
		/// Gives the subscriber that the values made here subscribe to when they are read.
		/// </summary>
		public IAutoSubscriptionService AutoSubscriptionService
		{
			get { return m_AutoSubscriptionService; }
			set { m_AutoSubscriptionService = value; }
		}

		/// <summary />
		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ServiceProvider; }
			set { m_ServiceProvider = value; }
		}

		#endregion

		#region IElementImplContext Members

		/// <summary>
		/// The subscriber of the auto-subscription running now, or null when there is none (or no
		/// auto-subscription service).
		/// </summary>
		public ISubscriber CurrentAutoSubscriber
		{
			get { return m_AutoSubscriptionService == null ? null : m_AutoSubscriptionService.ActiveSubscriber; }
		}

		IVariableFactoryService IElementImplContext.VariableFactoryService
		{
			get { return this; }
		}

		#endregion

		#region IVariableFactoryService Members

		/// <summary />
		public IElement CreateConstant(IClassifier type, object value)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (value is IEcoObject)
				value = ((IEcoObject)value).AsIObject();
			if (type is ICollectionType)
				return new ElementCollectionConstantImpl(this, (ICollectionType)type, value);
			if (type is ITupleType)
				return CreateTuple((ITupleType)type, value, true);
			if (type is IDataType)
				return new PrimitiveConstantImpl(this, (IDataType)type, ValueOfType(type, value));
			if (type is IClass)
				return ObjectReference((IClass)type, value);
			throw new ArgumentException(InterfacesStringRes.sUnknownClassifierType, "type");
		}

		/// <summary>
		/// An element is cloned read-only; null gives the null reference of the type of nil; an
		/// object gives its IObject; another value a constant of the type its .NET type maps to.
		/// </summary>
		public IElement CreateConstant(object value)
		{
			if (value is IEcoObject)
				value = ((IEcoObject)value).AsIObject();
			if (value is IElement)
				return ((IElement)value).CloneValue(true);
			if (value == null)
				return new NullObjectImpl(this, m_TypeSystem.PredefinedTypes.NullType);
			return CreateConstant(ClassifierOf(value.GetType()), value);
		}

		/// <summary />
		public IElement CreateVariable(IClassifier type)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (type is ICollectionType)
				return new ElementCollectionVariableImpl(this, (ICollectionType)type, null);
			if (type is ITupleType)
				return CreateTuple((ITupleType)type, null, false);
			if (type is IDataType)
				return new PrimitiveVariableImpl(this, (IDataType)type, ValueOfType(type, DefaultContentOf(type)));
			if (type is IClass)
				return new ObjectReferenceVariableImpl(this, (IClass)type);
			throw new ArgumentException(InterfacesStringRes.sUnknownClassifierType, "type");
		}

		/// <summary />
		public IElement CreateVariable(string typeName)
		{
			if (typeName == null) throw new ArgumentNullException("typeName");
			IClassifier type = m_TypeSystem.GetClassifierByName(typeName);
			if (type == null)
				throw new ArgumentException(InterfacesStringRes.sNotEcoType(typeName), "typeName");
			return CreateVariable(type);
		}

		/// <summary>
		/// The list takes objects of any class.
		/// </summary>
		public IObjectList CreateUntypedObjectList(bool hasEventsDisabled)
		{
			return new ObjectCollectionImpl(this, m_TypeSystem.PredefinedTypes.GenericCollectionType, null, hasEventsDisabled);
		}

		/// <summary />
		public IModifiableVariableList CreateVariableList()
		{
			return new ModifiableVariableListImpl();
		}

		/// <summary>
		/// The list is a sequence of the class: it keeps the order the objects are added in.
		/// </summary>
		public IObjectList CreateTypedObjectList(IClass umlClass, bool hasEventsDisabled)
		{
			if (umlClass == null) throw new ArgumentNullException("umlClass");
			return new ObjectCollectionImpl(this, umlClass.CollectionType, null, hasEventsDisabled);
		}

		/// <summary />
		public IObject NullReference
		{
			get { return new NullObjectImpl(this, m_TypeSystem.PredefinedTypes.NullType); }
		}

		/// <summary />
		public IObject CreateTypedNullReference(IClass umlClass)
		{
			if (umlClass == null) throw new ArgumentNullException("umlClass");
			return new NullObjectImpl(this, umlClass);
		}

		/// <summary>
		/// A new empty list each time, so a caller that adds to it changes no one else's.
		/// </summary>
		public IExternalVariableList EmptyVariableList
		{
			get { return new ModifiableVariableListImpl(); }
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The type of the model that the .NET type maps to; a value type or string that the model
		/// does not use yet gets its simple type made in the type system.
		/// </summary>
		private IClassifier ClassifierOf(Type type)
		{
			IClassifier result = m_TypeSystem.GetClassifierByType(type);
			if (result == null && (type.IsValueType || type == typeof(string)) && m_TypeSystem is EcoTypeSystem)
				result = ((EcoTypeSystem)m_TypeSystem).GetEnsuredSimpleType(type);
			if (result == null)
				throw new ArgumentException(InterfacesStringRes.sNotEcoType(type));
			return result;
		}

		private static object DefaultContentOf(IClassifier type)
		{
			ISimpleType simpleType = type as ISimpleType;
			return simpleType == null ? null : simpleType.DefaultContent;
		}

		/// <summary>
		/// The value itself when it is of the type's .NET type (or null); a value of another simple
		/// type of the model is converted to the type, which throws when it does not convert.
		/// </summary>
		private object ValueOfType(IClassifier type, object value)
		{
			if (value is IElement)
				value = ((IElement)value).AsObject;
			if (value == null || type.ObjectType == null || type.ObjectType.IsInstanceOfType(value))
				return value;
			return ClassifierOf(value.GetType()).ConvertAsObject(value, type);
		}

		/// <summary>
		/// A tuple element is cloned; an array gives the parts in order; another object gives
		/// the parts from its properties or fields of the parts' names; null gives default parts.
		/// </summary>
		private IElement CreateTuple(ITupleType type, object value, bool readOnly)
		{
			if (value is ITuple)
				return ((ITuple)value).CloneValue(readOnly);
			if (value is object[])
				return new TupleImpl(this, type, (object[])value, true, readOnly);
			if (value == null)
				return new TupleImpl(this, type, null, false, readOnly);
			return TupleImpl.CreateTupleImpl(this, type, value, readOnly);
		}

		/// <summary>
		/// null gives the null reference of the class; an object must be of the class or a subclass.
		/// </summary>
		private IElement ObjectReference(IClass type, object value)
		{
			if (value == null)
				return new NullObjectImpl(this, type);
			IObject obj = value as IObject;
			if (obj == null)
				throw new ArgumentTypeException(value.GetType(), type.ObjectType);
			if (obj.AsObject != null && !obj.UmlType.ConformsTo(type))
				throw new ArgumentException(InterfacesStringRes.sDoesNotConform(obj.UmlType.Name, type.Name), "value");
			return obj;
		}

		#endregion
	}
}
