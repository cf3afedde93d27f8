using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RECentral3_Installer
{
    /// <summary>
    /// Shows a page's elements only while the view model's page number equals the page given as
    /// the converter parameter.
    /// </summary>
    public class PageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter?.ToString() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
