/*
 * Holds two fixed text markers, one for a database null and one for a plain null.
 */
namespace Eco.Handles
{
  public static class ColumnConstants
  {
    public const string DbNullRep = "<DbNull>";
    public const string NullRep = "<Null>";
  }
}
