/*
 * Event data that holds a view model, one of its columns and a UI component type.
 */
using System;


namespace Eco.ViewModel.Runtime
{
  public class OnColumnUIApplyStyleArgs : EventArgs
  {
    public ViewModel ViewModel;
    public ViewModelColumn ViewModelColumn;
    public ViewModelUIComponentType ViewModelUIComponentType;
  }
}
