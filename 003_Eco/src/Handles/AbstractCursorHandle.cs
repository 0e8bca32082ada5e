#region Imports
    
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

using Eco.Support;
using Eco.Subscription;
using Eco.Services;
using Eco.Exceptions;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Abstract base class for a handle that derives its value as the nth item in from expression evaluated against another handle.
  /// </summary>
  public abstract class AbstractCursorHandle: 
    RootedHandle
  {
    /// <summary>
    /// Explicit implementation of UML type resolution.
    /// </summary>
    protected override IClassifier GetStaticUmlType()
    {
      // With no root there is no collection type to take the item type from.
      if (this.RootHandle == null)
        return null;

      return HandleUtils.ItemType(this.EffectiveRootStaticContext.StaticUmlType);
    }    
    
    //*************************************************
    // ElementHandle inheritance
    //*************************************************
    
    /// <summary>
    /// Implements the actual deriver algorithms.
    /// </summary>
    protected override void DeriveAndSubscribe(
      ISubscriber valueChangeSubscriber, 
      ISubscriber resubscribeSubscriber)
    {
      // Brings us to the result
      if (this.EffectiveEnabled)
      {
        // The root element is evaluated through the OCL service with an empty expression only to
        // establish subscriptions on it; the result itself is not used.
        IElement referencedElement = this.EffectiveRootValue();
        IOclService oclService = (IOclService)this.GetEcoService(typeof(IOclService));

        if (oclService != null)
          oclService.EvaluateAndSubscribe(
            referencedElement, this.EffectiveVariables(), 
            String.Empty, valueChangeSubscriber, 
            resubscribeSubscriber);
        
        // A position of -1 means no item is selected, and it is the initial value in CursorHandle.
        if ((referencedElement != null) && (this.Position != -1 ))
        {
          IElementCollection coll =
            this.RootHandle.Element.GetAsCollection();
          // An out-of-range position yields null instead of throwing. For example, Position 3 on a
          // two-item collection gives null.
          if ((coll as System.Collections.ICollection).Count > this.Position)
            InternalElement =
              this.RootHandle.Element.GetAsCollection()[this.Position];
          else
            InternalElement = null;
        }
        else			
          InternalElement = null;
      }
      else
      {
        // A disabled handle has no element, whatever the position.
        InternalElement = null;
      }				
    }
    
    #region Public and protected properties
    /// <summary>
    /// The position of the element / object in the collection represented by the <see cref="RootedHandle.RootHandle"/> that this object points to.
    /// The position starts with 0 for the first element.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public abstract int Position 
    {
      get;
      set;
    }
    #endregion
  }
}
