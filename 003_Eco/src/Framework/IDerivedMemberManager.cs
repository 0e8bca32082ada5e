using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework
{


  /// <summary>
  /// Provides an interface for live derived member updates
  /// </summary>
  public delegate void ValueChangedDelegate(IProperty prop, EventArgs args);

  /// <summary>
  /// Provides an interface for live derived members
  /// </summary>
  public interface IDerivedMemberManager
  {
    /// <summary>
    /// Retrieve an object value from an IProperty.
    /// </summary>
    object GetMemberValue(IProperty prop);

    /// <summary>
    /// is this a derived memmber, in which case one should obtain
    /// live notifications
    /// </summary>
    bool GetIsDerived(IProperty prop);

    /// <summary>
    /// Raised when a derived member's value changes, so listeners can refresh without polling
    /// GetMemberValue.
    /// </summary>
    event ValueChangedDelegate ValueChanged;
  }

}
