using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Framework;
using Eco.Framework.Impl.Frontside;
using Eco.ObjectRepresentation;
using Eco.Cache;

namespace Eco.Services
{
  /// <summary>
  /// A part of the cache chain that caches single link operations, so things like 
  /// <code>SetItemMethod2(Item target, ItemStatus newStatus) { Item.another = target; newStatus.selectedItem = this; }</code>
  /// where ItemStatus.selectedItem and Item.anotherItem are associated via inner link etc. will work.
  ///
  /// Integrate by instanciating LinkOperationCache, passing in the default frontside policy.
  /// Then call LinkOperationCache.Enabled = true/false when you want to enable or disable caching,
  /// default is false.
  /// </summary>
  public class LinkOperationCache : ChainedCacheBase
  {
    readonly IObjectRepresentationProvider objrep;
    public LinkOperationCache(DefaultFrontsidePolicy fsp)
    {
      objrep = fsp.ObjectRepresentationProvider;
      NextCache = fsp.Cache;
      // Inserts this cache at the head of the frontside chain; the previous cache becomes the next
      // link, so every write passes through here first.
      fsp.Cache = this;
    }

    private bool enabled = false;
    public bool Enabled
    {
      get { return enabled; }
      set
      {
        enabled = value;
      }
    }

    // Leave entries for locators in this when we're about to do a one-to-zero-or-one value change. They
    // will be removed when we do the one-to-zero-or-one change on the opposite end.
    private Dictionary<Locator, IEcoObject> firstInnerLinkValues = new Dictionary<Locator, IEcoObject>();

    public override void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
    {
      // The IEcoObject pointed to by the association end before the change.
      IEcoObject oldValue = null;
      // The owner of the association end.
      IObject owner = null;
      // The owner, if it wants to be told about single link changes.
      ISingleLinkCatcher aOwner = null;

      IAssociationEnd associationEnd = structuralFeature as IAssociationEnd;
      bool isSingle = associationEnd != null && associationEnd.Multiplicity.IsSingle;

      // The old value must be read before base.SetCurrentValue, since afterwards the property
      // already holds the new value.
      if (Enabled && isSingle)
      {
        owner = objrep.IObjectForLocator(locator);
        aOwner = owner.AsObject as ISingleLinkCatcher;
        // Obtain the old value
        oldValue = owner.Properties[associationEnd].AsObject as IEcoObject;
      }
      // Perform the actual assignment
      base.SetCurrentValue(locator, structuralFeature, value);

      // Register the new value
      if (Enabled && associationEnd != null)
      {
        // Get the newValue, but dereference if 'value' actually is a proxy
        IEcoObject v = value as IEcoObject;
        if (v != null)
          v = v.AsIObject().AsObject as IEcoObject;
        if (associationEnd.AssociationEndKind == AssociationEndKind.ToLinkObject)
        {
          IAssociationEnd otherEnd = associationEnd.OppositeEnd.MainAssociationEnd.AssociationClassEndPointingAway;
          IEcoObject currentAssociationClassEnd = base.GetCurrentValue(locator, otherEnd) as IEcoObject;
          if (currentAssociationClassEnd != null)
            currentAssociationClassEnd = currentAssociationClassEnd.AsIObject().AsObject as IEcoObject;
          // Exactly one side being set marks the first half of a paired link-object change;
          // notification waits for the second half so both ends are reported together.
          if ((value != null && currentAssociationClassEnd == null) ||
              (value == null && currentAssociationClassEnd != null))
          {
            // This is the first part of a one-to-zero-or-one. Save the old value, don't notify yet. The second end will
            // come and notify later, if this is a batch operation.
            firstInnerLinkValues[locator] = oldValue;
          }
          else
          { // This is the second part of a possible one-to-zero-or-one set
            IEcoObject firstLinkOldValue = null; // Actually the current outer end value...
            // If no first half was recorded, the old outer value stays null and the opposite end
            // is notified as set from nothing.
            if (firstInnerLinkValues.ContainsKey(locator))
              firstLinkOldValue = firstInnerLinkValues[locator];
            firstInnerLinkValues.Remove(locator);

            // Both the link end and the opposite association-class end are notified, using the old
            // values saved across the two halves.
            NotifyAssociationEnds(oldValue, owner, associationEnd, v);
            NotifyAssociationEnds(firstLinkOldValue, owner, otherEnd, currentAssociationClassEnd);
            if (aOwner != null)
            {
              aOwner.SingleLinkModified(associationEnd, oldValue, v);
              aOwner.SingleLinkModified(otherEnd, firstLinkOldValue, currentAssociationClassEnd);
            }
          }
        }
        else // Normal default cache action:
        {
          // Notify, post-change.
          if (aOwner != null)
            aOwner.SingleLinkModified(associationEnd, oldValue, v);
          // For ordinary ends the owner is told first, then the objects at the opposite end.
          NotifyAssociationEnds(oldValue, owner, associationEnd, v);
        }
      }
    }

  private static void NotifyAssociationEnds(IEcoObject oldValue, IObject owner, IAssociationEnd ae, IEcoObject newValue)
    {
      IAssociationEnd otherEnd = ae.OppositeEnd;
      // An inner end is replaced by its main end so catchers see the end they model.
      if (otherEnd.AssociationEndKind == AssociationEndKind.Inner)
        otherEnd = otherEnd.MainAssociationEnd;
      // Single ends get owner removal and addition separately; multi ends only learn that the
      // collection changed.
      if (otherEnd.Multiplicity.IsSingle)
      {
        if (oldValue is ISingleLinkCatcher)
          (oldValue as ISingleLinkCatcher).SingleLinkModified(otherEnd, owner, null);
        if (newValue is ISingleLinkCatcher)
          (newValue as ISingleLinkCatcher).SingleLinkModified(otherEnd, null, owner);
      }
      else
      { // Multi-links
        if (oldValue is IMultiLinkCatcher)
          (oldValue as IMultiLinkCatcher).MultiLinkModified(otherEnd);
        if (newValue is IMultiLinkCatcher)
          (newValue as IMultiLinkCatcher).MultiLinkModified(otherEnd);
      }
    }
  }
}
