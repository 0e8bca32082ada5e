/*
 * Event data with an untyped menu object, a target class, and two flags that both start as true.
 */
using System;


namespace Eco.ViewModel.Runtime
{
  public class OnViewModelActionPopulateEventArgs : EventArgs
  {
    public object UntypedMenuToFill;
    public ViewModelClass ViewModelClassToPerformActionOn;
    public bool AddAutoFormAction = true;
    public bool ClearOldItems = true;
  }
}
