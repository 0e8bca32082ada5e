/*
 * Event data that holds a column and a ContinueWithStandardImplementation flag that a handler can
 * set.
 */
using System;


namespace Eco.ViewModel.Runtime
{
  public class OnViewModelActionExecuteEventArgs : EventArgs
  {
    public ViewModelColumn ViewModelColumn;
    public bool ContinueWithStandardImplementation;
  }
}
