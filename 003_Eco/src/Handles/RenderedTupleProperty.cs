/*
 * Holds the value of a flat tuple column. A read first makes the derived element current through
 * EnsureCurrent, then turns it into a plain value. A write goes back either through reverse
 * derivation or directly into the element. When the tuple has no element, reads give the
 * descriptor's null representation and writes are ignored.
 */
using System;
using Eco.UmlRt;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.Services;
using Eco.Support.Deriver;

namespace Eco.Handles
{
  public sealed class RenderedTupleProperty: AbstractRenderedTupleProperty
  {
    public RenderedTupleProperty(RenderedTuplePropertyDescriptor descriptor, ITuplePropertyRenderingContext owner) :
      base(descriptor, owner) {
    }

    protected override object DoGetValue() {
      EnsureCurrent();
      IObject eNullObject;
      IExternalIdService eExternalIdService;

      // The null-element cases are checked in this order. An external id column gives the id of
      // the null reference. "<DbNull>" gives DBNull.Value and "<Null>" gives null. A string column
      // gives the representation text itself. With an empty representation, a value type gives its
      // default, such as 0 for int; every other case gives null.
      if (m_IsNullElementProperty) {
        if (m_Descriptor.AsExternalId) {
          eNullObject = ((IRenderingContext)m_Owner).ServiceProvider.GetEcoService<IVariableFactoryService>().NullReference;
          eExternalIdService = ((IRenderingContext) m_Owner).ServiceProvider.GetEcoService<IExternalIdService>();
          return eExternalIdService.IdForObject( eNullObject);
        }
        if (EcoSupport.CaseIndependentEqual(m_Descriptor.NullElementRepresentation, "<DbNull>"))
          return DBNull.Value;
        if (EcoSupport.CaseIndependentEqual(m_Descriptor.NullElementRepresentation, "<Null>"))
          return null;
        if (m_Descriptor.PropertyType == typeof (String))
          return m_Descriptor.NullElementRepresentation; // An explicit string is specified for this property.
        if (String.IsNullOrEmpty(m_Descriptor.NullElementRepresentation)) {
          // A value of some Type is expected to be returned but no null element has been 
          // specified. Return the default value of the type if a value type and null otherwise.
          if (m_Descriptor.PropertyType.IsValueType)
            return Activator.CreateInstance(m_Descriptor.PropertyType);
          return null;
        }
        // An explict string value is specified for representing the NullElement
        return null;
      }
      // External id columns give the id string of the element's object, or of the null reference
      // when the element is not an IObject.
      if (m_Descriptor.AsExternalId) {
        eNullObject = Element as IObject;
        if (eNullObject == null)
          eNullObject = ((IRenderingContext)m_Owner).ServiceProvider.GetEcoService<IVariableFactoryService>().NullReference;
        eExternalIdService = ((IRenderingContext)m_Owner).ServiceProvider.GetEcoService<IExternalIdService>();
        return eExternalIdService.IdForObject( eNullObject);
      }

      // A missing element reads as DBNull.Value. Collection and bag results read as their item
      // count, so three lines give 3, and a null scalar also reads as DBNull.Value.
      if (Element == null) {
        return DBNull.Value;
      } else {
        if (Element.ContentType == ContentType.CollectionElement ||
           Element.ContentType == ContentType.Bag
          ) {
          return ((IElementCollection)Element).GetAsCollection().Count;
        } else {
          Object lValue = Element.AsObject;
          return (lValue == null) ? DBNull.Value : lValue;
        }
      }
    }

    public override void SetValue(object value) {
      EnsureCurrent();
      // The null check comes after EnsureCurrent, because deriving is what sets
      // m_IsNullElementProperty.
      if (m_IsNullElementProperty)
        return;

      // Change types if set
      if (m_Descriptor.AsExternalId) {
        // An external id is resolved to its object; an unknown id or a non-string value becomes
        // null.
        IExternalIdService idService = ((IRenderingContext)m_Owner).ServiceProvider.GetEcoService<IExternalIdService>();
        IObject o = idService.ObjectForId(value as string);
        if (o == null)
          value = null;
        else
          value = o.AsObject;
      }

      // Handle blank value
      if (ReferenceEquals(value, DBNull.Value))
        value = null;

      // Event-derived columns hand the value to ReverseDerive with the tuple's element. Other
      // columns assign it only to a mutable derived element; otherwise the write has no effect.
      if (m_Descriptor.IsEventDerived)
        m_Descriptor.ReverseDerive(((IRenderingContext)m_Owner).ServiceProvider, m_Owner.Element, value);
      else if (Element != null && Element.Mutable)
        Element.AsObject = value;
    }
  }
}
