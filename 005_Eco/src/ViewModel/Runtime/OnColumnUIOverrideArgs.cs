/*
 * Event data that holds a view model, a column and a component type, plus a ContinueWithDefault
 * flag that a handler can set.
 */
using System;


namespace Eco.ViewModel.Runtime
{

  public class OnColumnUIOverrideArgs : EventArgs
  {
    public ViewModel ViewModel;
    public ViewModelColumn ViewModelColumn;
    public ViewModelUIComponentType ViewModelUIComponentType;
    public bool ContinueWithDefault;
  }
}
