#region Imports

using System;
using System.ComponentModel;
using System.Drawing;

using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.Exceptions;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// This handle keeps track of an explicit reference (aka a node).
  /// </summary>
  [ToolboxBitmap(typeof(ReferenceHandle))]
  [ToolboxItem(true)]
  public sealed class ReferenceHandle: 
    RootHandle
  {
    private void DoSetElement(IElement value)
    {
      if (this.InternalElement != value)
      {
        if (this.EcoSpace != null && value != null)
        {
          IEcoServiceProvider provider = EcoServiceHelper.SafeGetServiceProvider(value);
          // An element is rejected when its object factory differs from this EcoSpace's; elements
          // with no discoverable provider are let through.
          if (provider != null && provider.GetEcoService<IObjectFactoryService>() != 
              this.EcoSpace.GetEcoService<IObjectFactoryService>())
            throw new InvalidOperationException(HandlesStringRes.sElementBelongsToAnotherEcoSpace);
        }
        this.InternalElement = value;
        // The element is set directly with no deriver, so listeners are notified here by hand.
        this.ElementChanged();
      }
    }

    #region Public members
    /// <summary>
    /// Assigns a new static reference. 
    /// </summary>
    /// <param name="value">
    /// An <see cref="IElement"/>, <see cref="IEcoObject"/> or <see cref="IElementProvider"/> to which to set the handle,
    /// or <b>null</b> to clear it. Any other kind of object causes an <see cref="ArgumentException"/>.
    /// </param>
    public void SetElement(object value)
    {
      if (value == null)
        this.DoSetElement(null);
      else
      {
        // Clearing with null is allowed without an EcoSpace, but any non-null value requires one.
        if (this.EcoSpace == null)
          throw new InvalidOperationException(HandlesStringRes.sEcoSpaceNotSet);

        if (value is IElement)
          this.DoSetElement(value as IElement);
        else if (value is IEcoObject)
          this.DoSetElement((value as IEcoObject).AsIObject());
        else if (value is IElementProvider)
          this.DoSetElement((value as IElementProvider).Element);
        else
          throw new ArgumentException(HandlesStringRes.sTypeOfValueUnknown, "value");
      }
    }
    #endregion
  }
}
