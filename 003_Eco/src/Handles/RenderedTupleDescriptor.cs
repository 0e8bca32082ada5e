/*
 * Holds the column set of a tuple handle as RenderedTuplePropertyDescriptor entries, together with
 * the settings its columns read. SetupProperties is the entry point. It stores the mode flags,
 * removes every existing column and adds the user's columns. Then, if a default flag is set and a
 * static UML type is known, it adds ExternalId, self, attribute, operation and association columns
 * from that type, skipping names that are already present. Change events are collected in a list
 * during the rebuild and raised only at the end, so listeners never see a half-built set.
 * DeriveValue and ReverseDeriveValue are raised for event-derived columns, through
 * ExecuteDeriveValue and ExecuteReverseDeriveValue.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;
using System.ComponentModel;
using Eco.Interfaces;
using Eco.Support;
using System.Globalization;


namespace Eco.Handles
{
    /// <summary>
    /// A custom PropertyDescriptorCollection to render TupleHandles.
    /// 
    /// A TupleHandle consists of a number of columns, its TupleDescriptor. The columns correspond
    /// to properties.  When the TupleHandle is used as a data source in ADO.Net it maps onto pseudo-properties
    /// in the ADO.Net bindings.
    /// 
    /// Puprpose of this class:
    /// * Store the definition of all the columns.
    /// </summary>
    public sealed class RenderedTupleDescriptor: PropertyDescriptorCollectionSilverlight
    {
        /// <summary>
        /// Supplies the static UML type, type system and OCL type service; column descriptors read
        /// it while they are being constructed.
        /// </summary>
        private readonly IStaticContext m_StaticContext;
        /// <summary>
        /// Set by SetupProperties; nested columns ask it for their item type's column set, so it
        /// stays null until the first setup.
        /// </summary>
        private DescriptorFactory m_DescriptorFactory;
        private NullRowMode m_NullRowMode;
        private bool m_SupportSorting;
        private bool m_AllowNew;
        private FilterMode m_FilterMode;

        public DescriptorFactory DescriptorFactory { get { return m_DescriptorFactory; } }
        public IStaticContext StaticContext { get { return m_StaticContext; } }
        public NullRowMode NullRowMode { get { return m_NullRowMode; } }
        public FilterMode FilterMode { get { return m_FilterMode; } }
        public bool SupportSorting { get { return m_SupportSorting; } }

        public bool AllowNew { get { return m_AllowNew; } }
        /// <summary>
        /// Only the static context is fixed here; the columns and the modes stay unset until
        /// SetupProperties runs.
        /// </summary>
        public RenderedTupleDescriptor(IStaticContext staticContext)
           : base(null) {
            m_StaticContext = staticContext;
        }

        /// <summary>
        /// Event-derived columns get their element from this handler; when no handler is attached,
        /// they fall back to OCL evaluation of their expression.
        /// </summary>
        public event DeriveEventHandler DeriveValue;

        /// <summary>
        /// Receives writes to event-derived columns; when no handler is attached, such writes have
        /// no effect.
        /// </summary>
        public event ReverseDeriveEventHandler ReverseDeriveValue;

        /// <summary>
        /// After a SetupProperties run it receives one Reset for each removed column and one for
        /// each added column.
        /// </summary>
        public event SignalListChangedHandler DescriptorsChanged;

        public bool IsDeriveValueAssigned {
            get { return DeriveValue != null; }
        }


        public bool IsReverseDeriveValueAssigned {
            get { return ReverseDeriveValue != null; }
        }

        /// <summary>
        /// Precondition: a DeriveValue handler is attached, because the event is invoked without a
        /// null check; DeriveAndSubscribe tests IsDeriveValueAssigned first.
        /// </summary>
        internal void ExecuteDeriveValue(DeriveEventArgs e) {
            DeriveValue(this, e);
        }

        /// <summary>
        /// Same precondition as ExecuteDeriveValue, but for ReverseDeriveValue; ReverseDerive tests
        /// IsReverseDeriveValueAssigned before calling it.
        /// </summary>
        internal void ExecuteReverseDeriveValue(ReverseDeriveEventArgs e) {
            ReverseDeriveValue(this, e);
        }


        /// <summary>
        /// Linear scan that returns true only when no column has this name, compared
        /// case-independently; for example, an existing "Self" column blocks adding "self".
        /// </summary>
        private bool NonExistingPropDesc(string aName) {
            foreach (PropertyDescriptorSilverlight pa in this) {
                if (EcoSupport.CaseIndependentEqual(pa.Name, aName))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A tuple is inserted with a datagridview it must be editable. We check if that is so
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1800:DoNotCastUnnecessarily")]
        public bool HasEditableProperty {
            // True as soon as one column is writable, and false for an empty set; every entry is
            // cast to RenderedTuplePropertyDescriptor.
            get {
                foreach (RenderedTuplePropertyDescriptor pa in this)
                    if (!pa.IsReadOnly)
                        return true;
                return false;
            }
        }


        /// <summary>
        /// In design mode, nested and array-typed columns are left out, except byte[] columns; for
        /// example, an int[] column is skipped but a byte[] column is added. A skipped column
        /// queues no event, and a Reset is queued only while a DescriptorsChanged handler is
        /// attached.
        /// </summary>
        private void AddDescriptor(RenderedTuplePropertyDescriptor rtpd, bool designMode, List<NotifyCollectionChangedEventArgs> descriptorEvents) {
            if (designMode &&
                 (rtpd.IsNested || rtpd.PropertyType.IsArray) &&
                 rtpd.PropertyType != typeof(byte[])
               )
                return;
            Add(rtpd);
            if (this.DescriptorsChanged != null) {
                descriptorEvents.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Private members are shown only with AllMembers, and protected members only with
        /// ProtectedOrHigher or AllMembers; members of any other visibility are always shown.
        /// </summary>
        private static bool ShowMember(VisibilityKind visibility,	MemberVisibility	memberVisibility) {
            // Check if it is shown.
            if ((visibility == VisibilityKind.PrivateLiteral) && (memberVisibility != MemberVisibility.AllMembers))
                return false;
            else if ((visibility == VisibilityKind.ProtectedLiteral) &&
                       (memberVisibility != MemberVisibility.ProtectedOrHigher) && (memberVisibility != MemberVisibility.AllMembers))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Replaces the whole column set, so a second call discards all earlier columns, user
        /// columns included, and rebuilds them from the arguments. The modes are stored even when
        /// no column results.
        /// </summary>
        public void SetupProperties(IEnumerable columns, bool addDefaultProperties,
            bool addDefaultNestings, bool addExternalId, bool addSelfColumn,
            MemberVisibility memberVisibility,  DescriptorFactory descriptorFacory,
            bool designMode,  NullRowMode nullRowMode,  bool supportSorting, bool allowNew,
            FilterMode filterMode){
            m_DescriptorFactory = descriptorFacory;
            m_NullRowMode = nullRowMode;
            m_SupportSorting = supportSorting;
            m_AllowNew = allowNew;
            m_FilterMode = filterMode;

            var descriptorEvents = new List<NotifyCollectionChangedEventArgs>();

            // Remove Existing descriptors in this descriptor.
            while (this.Count > 0) {
                // Removes columns from the end, queuing one Reset per removed column, so three old
                // columns give three queued events.
                this.RemoveAt(this.Count - 1);
                if (DescriptorsChanged != null) {
                    descriptorEvents.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }

            // User defined columns 
            if ( columns != null) {
                // User columns come first, in the given order, with no duplicate-name check. An
                // entry with a null or empty name is skipped, and any entry that is not an IColumn
                // makes the foreach cast throw.
                foreach (IColumn column in columns)
                    if (!String.IsNullOrEmpty(column.Name))
                        AddDescriptor(new RenderedTuplePropertyDescriptor(this, column), designMode, descriptorEvents);
            }


            // Default Properties
            if ((addDefaultProperties || addDefaultNestings || addExternalId || addSelfColumn) &&
                  StaticContext != null && StaticContext.StaticUmlType != null) {
                // Reached only when some default flag is set and the static UML type is known;
                // otherwise only user columns remain.
                IClassifier cl = StaticContext.StaticUmlType;
                // A collection type as the static type is rejected with NotSupportedException.
                if (cl is ICollectionType)
                    throw new NotSupportedException("Internal error");
                if (cl is IFeaturedType) {
                    // ExternalId
                    if (cl is IClass) {
                        // ExternalId and self columns exist only for classes. Both use the
                        // expression "self"; the ExternalId column is flagged asExternalId, so it
                        // reads as the object's external id string instead of the object.
                        if (addExternalId && NonExistingPropDesc("ExternalId"))
                            AddDescriptor(new RenderedTuplePropertyDescriptor("ExternalId", this, "self", false, true), designMode, descriptorEvents);

                        // self
                        if (addSelfColumn && NonExistingPropDesc("self"))
                            AddDescriptor(new RenderedTuplePropertyDescriptor("self", this, "self", false, false), designMode, descriptorEvents);
                    }


                    IFeaturedType ft = (IFeaturedType)cl;
                    // Additional items are taken from the classifiers features.
                    for (int i = 0; i <= ft.AllStructuralFeatures.Count - 1; i++) {
                        IStructuralFeature sf = ft.AllStructuralFeatures[i];
                        // Hidden members are skipped before any name check.
                        if (!ShowMember(sf.Visibility, memberVisibility))
                            // This member should not be shown.
                            continue;
                        // Attributes and operations become flat columns over "self.Name" only when
                        // addDefaultProperties is set; for example, an attribute Amount gives the
                        // column Amount with the expression self.Amount.
                        if ((sf.FeatureType == FeatureType.FeatureTypeAttribute || sf.FeatureType == FeatureType.FeatureTypeOperation) &&
                                addDefaultProperties) {
                            if (this.NonExistingPropDesc(sf.Name)) {
                                // We present attributes and operations with no parameters as properties.
                                AddDescriptor(new RenderedTuplePropertyDescriptor(sf.Name, this, String.Format(CultureInfo.InvariantCulture, "self.{0}", sf.Name), false, false), designMode, descriptorEvents);
                            }
                        } else if (sf is IAssociationEnd) {
                            IAssociationEnd ae = (IAssociationEnd)sf;
                            // Unnamed and non-navigable ends are skipped. With addDefaultNestings,
                            // any end becomes a nested column over self.Name, whatever its
                            // multiplicity. Otherwise, only ends with upper multiplicity 1 become
                            // flat columns over self.Name.asString, and only when
                            // addDefaultProperties is set.
                            if (ae.Name.Length > 0 && ae.IsNavigable) {
                                if (this.NonExistingPropDesc(ae.Name)) {
                                  if (addDefaultNestings) {
                                      // Navigable associations are presented as nestings.
                                      AddDescriptor(new RenderedTuplePropertyDescriptor(ae.Name, this, String.Format(CultureInfo.InvariantCulture, "self.{0}", ae.Name), true, false), designMode, descriptorEvents);
                                  } else {
                                      // Only the single valued navigations are shown as properties
                                      // the path evaluated through asString.
                                      if( addDefaultProperties && ae.Multiplicity.Upper == 1)
                                        AddDescriptor(new RenderedTuplePropertyDescriptor(ae.Name, this, String.Format(CultureInfo.InvariantCulture, "self.{0}.asString", ae.Name), false, false), designMode, descriptorEvents);
                                  }
                                }
                            }
                        }
                    }
                } else if (cl is ISimpleType) {
                    // A simple static type gets just a self column, added whenever any default
                    // flag is set.
                    if( this.NonExistingPropDesc("self") )
                        AddDescriptor(new RenderedTuplePropertyDescriptor("self", this, "self", false, false), designMode, descriptorEvents);
                }
            }

            // Queued events are raised only now, after the rebuild; events were queued only while
            // a handler was attached.
            if (DescriptorsChanged != null) {
                foreach (var arg in descriptorEvents)
                    DescriptorsChanged(arg);
            }
        }
    }
}
