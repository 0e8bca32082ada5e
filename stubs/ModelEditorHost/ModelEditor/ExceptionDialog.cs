// A stand-in for the model editor that hosts the documentation plug-in (002): the dialog that shows an
// error to the user; here it writes the error to the error output and keeps the last one shown.
using System;

namespace Eco.Modlr.ModelEditor
{
  public static class ExceptionDialog
  {
    public static Exception LastShown;

    public static void Show(Exception ex)
    {
      LastShown = ex;
      Console.Error.WriteLine(ex);
    }
  }
}
