using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace Eco.ViewModel.Silverlight
{
    /// <summary>
    /// Passes values through unchanged both ways, writing each one to the debug output under the
    /// name it was given, so a binding chain can be followed.
    /// </summary>
    public class DebugPassThroughConverter : IValueConverter
    {
        private string m_name;

        public DebugPassThroughConverter(string name)
        {
            m_name = name;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Debug.WriteLine(m_name + " Convert: " + value);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Debug.WriteLine(m_name + " ConvertBack: " + value);
            return value;
        }
    }
}
