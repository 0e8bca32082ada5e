using System;
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// What an ObjectContents tells the persistence mapper about the object's row: an object as it
  /// is stored, one whose members were changed, one that is new to the store (Extended), or one
  /// to remove from it.
  /// </summary>
  [Serializable, DataContract]
  public enum ExistenceState
  {
    [EnumMember]
    Existing,
    [EnumMember]
    ExistingUpdated,
    [EnumMember]
    Extended,
    [EnumMember]
    Deleted
  }
}
