/*
 * Event data that holds a view model, an element and a view model class, plus a Handled flag that
 * a handler can set.
 */
using System;

using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
	public class OnDoubleClickInGridsArgs : EventArgs
	{
    public ViewModel ViewModel;
		public IElement Element;
    public ViewModelClass ViewModelClass;
		public bool Handled;
	}
}
