/*
 * Event data that holds a single view model class reference.
 */
using System;


namespace Eco.ViewModel.Runtime
{
  public class OnViewModelActionClosedEventArgs : EventArgs
  {
    public ViewModelClass ViewModelClassToPerformActionOn;
  }
}
