#region Imports
    
using System.Drawing;
using System.ComponentModel;

using Eco.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Exceptions;
using Eco.UmlRt;
using Eco.Globalization;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// A handle that derives its value as the nth item in the referenced collection evaluated against another handle.
  /// </summary>
  [ToolboxBitmap(typeof(CursorHandle))]
  [ToolboxItem(true)]
  public sealed class CursorHandle: AbstractCursorHandle
  {
    #region Public and Protected properties
    /// <summary>
    /// The position of the element / object in the collection represented by the <see cref="RootedHandle.RootHandle"/> that this object points to.
    /// The position starts with 0 for the first element.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override int Position 
    {
      get {return m_Position;} 
      set 
      { 
        // Assigning the same position again does nothing, so no re-derivation is triggered.
        if (value != m_Position)
        {
          m_Position = value;
         this.MarkSubscriptionOutOfDate();
        }
      }
    }
    /// <summary>
    /// Starts with no item selected; negative values other than -1 reach the collection indexer
    /// unchecked.
    /// </summary>
    private int m_Position = -1;
    #endregion
  }
}
