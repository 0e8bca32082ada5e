/*
 * Describes one tuple column: its expression, flags, static type and read-only state, all fixed at
 * construction from either an IColumn or a default-column spec. Get and set calls on a tuple go
 * through GetTupleProperty to the tuple's cached property object. That object calls back
 * DeriveAndSubscribe to get its element, either from the owner's DeriveValue event for
 * event-derived columns or by OCL evaluation of the expression. Nested columns expose their item
 * type's column set through GetOwnItemProperties, which builds it lazily from the owner's factory
 * and forwards derive events up to the owner.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Eco.Services;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Support;
using Eco.Interfaces;


namespace Eco.Handles
{
    /// <summary>
    /// A PropertyDescriptor corresponds to a column in the TupleHandle.
    /// </summary>
    public sealed class RenderedTuplePropertyDescriptor : PropertyDescriptorSilverlight
    {
        private readonly RenderedTupleDescriptor m_OwningTupleDescriptor;
        private readonly string m_Expression;
        private readonly string m_NullElementRepresentation;
        private readonly bool m_IsNested;
        private readonly bool m_IsEventDerived;
        private readonly bool m_AsExternalId;
        /// <summary>
        /// Name handed to the owner's factory when building the item column set of a nested column.
        /// </summary>
        private readonly string m_NestingName;
        private readonly IClassifier m_StaticType;
        private readonly bool m_Readonly;
        /// <summary>
        /// Lazily built and cached by GetOwnItemProperties; stays null for columns that are not
        /// nested.
        /// </summary>
        private RenderedTupleDescriptor m_ItemProperties;


        /// <summary>
        /// Constructor used for building expression descriptors which are
        /// created from the settings of a user interface.
        /// </summary>
        internal RenderedTuplePropertyDescriptor(RenderedTupleDescriptor owner, IColumn column)
            : base(column.Name, null) {
            m_OwningTupleDescriptor = owner;
            // A null expression is kept as an empty string.
            m_Expression = column.Expression ?? "";
            m_IsNested = column.IsNested;
            m_IsEventDerived = column.IsEventDerived;
            m_NestingName = column.NestingName;
            m_AsExternalId = column.AsExternalId;
            m_NullElementRepresentation = column.NullElementRepresentation;
            // Event-derived columns take their read-only flag from the column and their type from
            // TypeName. Other columns are read-only if the column says so or the expression cannot
            // be written, and their type comes from the expression.
            if (m_IsEventDerived) {
                m_Readonly = column.IsReadOnly;
                var types = m_OwningTupleDescriptor.StaticContext.TypeSystem;
                m_StaticType = types != null ? types.GetClassifierByName(column.TypeName) : null;
            }
            else {
                m_Readonly = column.IsReadOnly | GetReadOnly(m_OwningTupleDescriptor.StaticContext, m_Expression);
                m_StaticType = GetStaticType(m_OwningTupleDescriptor.StaticContext, m_Expression);
            }

        }

        /// <summary>
        /// Constructor used to build the default descriptors of an object.
        /// Either the properties or the nestings are used...
        /// </summary>
        internal RenderedTuplePropertyDescriptor(string name, RenderedTupleDescriptor owner, string expression, bool nested, bool asExternalId)
            : base(name, null) {
            m_OwningTupleDescriptor = owner;
            m_Expression = expression;
            m_IsNested = nested;
            m_AsExternalId = asExternalId;
            // An empty null representation means that a read without an element gives "" for
            // string columns, the type's default for value types, and null otherwise.
            m_NullElementRepresentation = String.Empty;

            m_Readonly = GetReadOnly(m_OwningTupleDescriptor.StaticContext, m_Expression);
            m_StaticType = GetStaticType(m_OwningTupleDescriptor.StaticContext, m_Expression);

            // The nesting name is the element type's name for collections and the type's own name
            // otherwise; for example, a collection of InvoiceLine gives InvoiceLine.
            if (IsNested && m_StaticType != null) {
                IClassifier lType = (m_StaticType is ICollectionType) ? ((ICollectionType)m_StaticType).ElementType : m_StaticType;
                m_NestingName = ((IModelElement)lType).Name;
            }
            else
                m_NestingName = "<none>";
        }

        /// <summary>
        /// Unknown cases count as writable: a missing OCL type service, a missing static type, or
        /// any exception gives false.
        /// </summary>
        private bool GetReadOnly(IStaticContext staticContext, string expression) {
            try {
                var oclTypeService = m_OwningTupleDescriptor.StaticContext.OclTypeService;
                if (oclTypeService == null || m_OwningTupleDescriptor.StaticContext.StaticUmlType == null)
                    return false;
                // These synchronized calls occur only when user interface is 
                // set up. The work should not build a lot of overhead.
                return oclTypeService.ExpressionIsReadOnly(m_Expression, m_OwningTupleDescriptor.StaticContext.StaticUmlType, false, m_OwningTupleDescriptor.StaticContext.VariableList);
            }
            catch {
                return false;
            }

        }

        /// <summary>
        /// External id columns are typed as the predefined String. Other columns take the type of
        /// the OCL expression. Any failure or missing service gives null, which PropertyType maps
        /// to object.
        /// </summary>
        private IClassifier GetStaticType(IStaticContext staticContext, string expression) {
            try {
                if (m_AsExternalId) {
                    var types = staticContext.TypeSystem;
                    return types == null ? null : types.PredefinedTypes.String_;
                }
                else {
                    var oclTypeService = m_OwningTupleDescriptor.StaticContext.OclTypeService;
                    if (oclTypeService == null || m_OwningTupleDescriptor.StaticContext.StaticUmlType == null)
                        return null;
                    // These synchronized calls occur only when user interface is 
                    // set up. The work should not build a lot of overhead.
                    return oclTypeService.ExpressionType(m_Expression, m_OwningTupleDescriptor.StaticContext.StaticUmlType, false, m_OwningTupleDescriptor.StaticContext.VariableList);
                }
            }
            catch {
                return null;
            }

        }

        public bool AsExternalId { get { return m_AsExternalId; } }

        public bool IsEventDerived { get { return m_IsEventDerived; } }
        public string NullElementRepresentation {
            get { return m_NullElementRepresentation; }
        }
        public string NestingName {
            get { return m_NestingName; }
        }


        public string Expression { get { return m_Expression; } }

        private IClassifier StaticType {
            get { return m_StaticType; }
        }

        private AbstractRenderedTupleProperty GetTupleProperty(object component) {
            // The component must be an AbstractRenderedTuple. A null component throws
            // ArgumentNullException, and a column missing from the tuple's owner descriptor makes
            // GetProperty throw ArgumentException.
            if (component == null)
                throw new ArgumentNullException("component");
            var lProperty = ((AbstractRenderedTuple)component).GetProperty(this);
            if (lProperty == null)
                throw new ArgumentException(HandlesStringRes.sDescriptorIsNotAProperty, "component");
            return lProperty;
        }

        public object GetValue(object component) {
            // Reading marks the tuple property as read, so a later derive that yields a different
            // element raises ValueChanged for this column.
            return GetTupleProperty(component).GetValue();
        }

        public void SetValue(object component, object value) {
            GetTupleProperty(component).SetValue(value);
        }

        public Type ComponentType {
            get { return typeof(object); }
        }

        public bool IsReadOnly {
            get { return m_Readonly; }
        }

        public Type PropertyType {
            get {
                // Nested columns are typed IList and enumerations map to int. Otherwise the
                // classifier's object type is used, with object as the fallback when the type or
                // its object type is unknown.
                if (IsNested)
                    return typeof(IList);
                else {
                    Type lType = null;
                    if (StaticType != null) {
                        if (StaticType.ClassifierType == ClassifierType.ClassifierTypeEnumeration)
                            lType = typeof(int);
                        else
                            lType = StaticType.ObjectType;
                    }
                    if (lType == null)
                        lType = typeof(object);
                    return lType;
                }

            }
        }

        public bool CanResetValue(object component) {
            // ResetValue does nothing, and both query methods always answer false.
            return false;
        }

        public void ResetValue(object component) {

        }

        public bool ShouldSerializeValue(object component) {
            return false;
        }

        public bool IsNested {
            get { return m_IsNested; }
        }


        /// <summary>
        /// This method is only called from with DataView bindings...
        /// </summary>
        public RenderedTupleDescriptor GetOwnItemProperties() {
            // Built once per column and then cached. When the owner has a derive handler and the
            // item set has none, the item set is hooked to forward its requests to the owner, so
            // the owner's handler also serves nested levels. Handlers attached to the owner after
            // this first call are not forwarded.
            if (!IsNested)
                return null;

            if (m_ItemProperties == null) {
                m_ItemProperties = m_OwningTupleDescriptor.DescriptorFactory.GetDescriptor(
                    HandleUtils.ItemType(StaticType), m_NestingName);
                if (m_OwningTupleDescriptor.IsDeriveValueAssigned &&
                    !m_ItemProperties.IsDeriveValueAssigned) {
                    m_ItemProperties.DeriveValue += Nested_DeriveValue;
                }
                if (m_OwningTupleDescriptor.IsReverseDeriveValueAssigned &&
                   !m_ItemProperties.IsReverseDeriveValueAssigned) {
                    m_ItemProperties.ReverseDeriveValue += Nested_ReverseDeriveValue;
                }
            }
            return m_ItemProperties;
        }

        void Nested_ReverseDeriveValue(object sender, ReverseDeriveEventArgs e) {
            m_OwningTupleDescriptor.ExecuteReverseDeriveValue(e);
        }

        void Nested_DeriveValue(object sender, DeriveEventArgs e) {
            m_OwningTupleDescriptor.ExecuteDeriveValue(e);
        }

        public RenderedTupleDescriptor GetItemProperties(PropertyDescriptorSilverlight[] listAccessors, int startIndex) {
            // Walks a list-accessor path recursively. With the path [Lines, Product] and
            // startIndex 0, control passes to Lines and then to Product, and the call ends at
            // Product's own item set. A step that is not a tuple column descriptor gives null.
            if (listAccessors.Length == startIndex)
                return GetOwnItemProperties();
            else if (listAccessors[startIndex] is RenderedTuplePropertyDescriptor)
                return ((RenderedTuplePropertyDescriptor)listAccessors[startIndex]).GetItemProperties(listAccessors, startIndex + 1);
            else
                return null;
        }



        public IElement DeriveAndSubscribe(IEcoServiceProvider serviceProvider, IElement rootElement,
            ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber) {
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            // Event-derived columns that have a DeriveValue handler return the handler's
            // ResultElement. All others, including event-derived columns without a handler,
            // evaluate m_Expression through OCL against the static type and variables, passing
            // both subscribers.
            if (IsEventDerived && m_OwningTupleDescriptor.IsDeriveValueAssigned) {
                var arg = new DeriveEventArgs(Name, serviceProvider, rootElement, valueChangeSubscriber,
                    resubscribeSubscriber, m_OwningTupleDescriptor.StaticContext);
                m_OwningTupleDescriptor.ExecuteDeriveValue(arg);
                return arg.ResultElement;
            }
            else {
                var oclService = serviceProvider.GetEcoService<IOclService>();
                IClassifier umlType = null;
                if (m_OwningTupleDescriptor.StaticContext != null)
                    umlType = m_OwningTupleDescriptor.StaticContext.StaticUmlType;
                // Without an OCL service or a static context, no element is derived and the result
                // is null.
                if (oclService != null && m_OwningTupleDescriptor.StaticContext != null)
                    return oclService.EvaluateAndSubscribe(rootElement, umlType,
                        m_OwningTupleDescriptor.StaticContext.VariableList,
                        m_Expression, valueChangeSubscriber, resubscribeSubscriber);
                else
                    return null;
            }
        }

        public void ReverseDerive(IEcoServiceProvider serviceProvider, IElement rootElement, Object value) {
            // Does nothing unless the column is event-derived and the owner has a
            // ReverseDeriveValue handler.
            if (IsEventDerived && m_OwningTupleDescriptor.IsReverseDeriveValueAssigned) {
                var arg = new ReverseDeriveEventArgs(Name, serviceProvider, rootElement,
                    m_OwningTupleDescriptor.StaticContext, value);
                m_OwningTupleDescriptor.ExecuteReverseDeriveValue(arg);
            }
        }

        internal void DoOnValueChanged(object o, EventArgs e) {
            // Makes the protected OnValueChanged callable, so that a tuple property can raise this
            // column's change notification after a read value changes.
            OnValueChanged(o, e);
        }
    }
}
