using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Eco.ViewModel.Silverlight
{
    /// <summary>
    /// A visible flag of false collapses the control; true, or a value that is not yet a bool,
    /// shows it.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && !(bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
