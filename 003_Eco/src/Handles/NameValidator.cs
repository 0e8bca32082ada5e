using System;

namespace Eco.Handles
{
  /// <summary>
  /// Checks the names of columns, nestings and variables: a name is empty, or a letter or
  /// underscore followed by letters, digits and underscores, so that expressions can use it.
  /// </summary>
  public static class NameValidator
  {
    public static void AssertNameIsValid(string name)
    {
      if (String.IsNullOrEmpty(name))
        return;
      bool valid = Char.IsLetter(name[0]) || name[0] == '_';
      for (int i = 1; valid && i < name.Length; i++)
        valid = Char.IsLetterOrDigit(name[i]) || name[i] == '_';
      if (!valid)
        throw new ArgumentException(HandlesStringRes.sInvalidName(name), "name");
    }
  }
}
