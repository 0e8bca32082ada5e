/*
 * Event data that pairs a view model column and its untyped grid column object with read-only and
 * visible flags.
 */
using System;


namespace Eco.ViewModel.Runtime
{
  public class ColumnReadOnlyAndVisbleUpdateEventArgs : EventArgs
  {
    public ViewModelColumn ViewModelColumn;
    public object UIGridColumn;
    public bool ReadOnly;
    public bool Visible;
  }
}
