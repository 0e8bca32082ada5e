#region Imports
using System;

using Eco.Services;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Exceptions;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Column class for OclCollectionHandle and DsCollectionHandle.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Alias for <see cref="OclColumn"/>, provided for backwards compatability.
  /// </para>
  /// </remarks>
  [System.Obsolete("For backwards compatibility only")]
  [Serializable]
  public class Column: OclColumn
  {
    /// <summary>
    /// Whether the column value is event derived. Setting it to <b>true</b> also makes the column read-only.
    /// </summary>
    public override bool EventDerivedValue 
    {
      get { return m_EventDerivedValue;}
      set 
      {
        // Turning this off does not restore IsReadOnly; a column once marked event derived stays
        // read-only until it is cleared explicitly.
        m_EventDerivedValue = value;
        // The setter does not call Changed itself; the owner is notified only through the
        // IsReadOnly setter, and only when that value actually flips.
        if (value)
          IsReadOnly = true;
      }
    }
    /// <summary>
    /// Default constructor.
    /// </summary>
    public Column()
    {
    }
    private bool m_EventDerivedValue = false;
  }
}
