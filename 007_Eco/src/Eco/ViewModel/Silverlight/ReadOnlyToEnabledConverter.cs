using System;
using System.Globalization;
using System.Windows.Data;

namespace Eco.ViewModel.Silverlight
{
    /// <summary>
    /// A read-only flag gives the opposite enabled state; a value that is not yet a bool leaves
    /// the control enabled.
    /// </summary>
    public class ReadOnlyToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }
}
