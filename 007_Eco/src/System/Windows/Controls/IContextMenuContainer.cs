/*
 * Lets an implementing type expose the Panel it holds through one read-only property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Eco.ViewModel.Runtime;
using Eco.ObjectRepresentation;
using Eco.Handles;

namespace System.Windows.Controls {
    public interface IContextMenuContainer {
        Panel Panel { get; }
    }
}
