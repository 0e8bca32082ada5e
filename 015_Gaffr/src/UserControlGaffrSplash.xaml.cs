/*
 * Splash control that loads its XAML layout, then builds a brush that paints canvas1's visual.
 */
namespace Gaffr
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Eco.Handles;

    public partial class UserControlGaffrSplash : UserControl
    {
        public UserControlGaffrSplash()
        {
            // Must run first so that canvas1, created from XAML, exists before the brush uses it.
            InitializeComponent();

            VisualBrush vb = new VisualBrush();
            vb.Visual = canvas1;
            // Draws canvas1 once at its own size, without repeating or resizing it.
            vb.TileMode = TileMode.None;
            vb.Stretch = Stretch.None;
        }
    }
}
