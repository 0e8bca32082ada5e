namespace Eco.UmlRt
{
  /// <summary>
  /// When a stored member is written to the persistent store: always, never (its value is only
  /// read), or only when the object is first saved.
  /// </summary>
  public enum SaveAction
  {
    None,
    DontSave,
    SaveIfObjectExFitsInNibble
  }
}
