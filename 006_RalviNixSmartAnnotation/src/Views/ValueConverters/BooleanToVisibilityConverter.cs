/*
 * Turns a bool into Visible or Collapsed and back again, with Invert swapping the mapping in both
 * directions.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RalviNix.SmartAnnotation.Views.ValueConverters
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any non-bool value counts as false, so it shows as Collapsed unless Invert
            // is set.
            bool flag = value is bool b && b;
            if (Invert) flag = !flag;

            return flag ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Visibility visibility)
            {
                // Hidden is treated the same as Collapsed.
                bool flag = visibility == Visibility.Visible;
                return Invert ? !flag : flag;
            }
            // A value that is not a Visibility gives false whatever Invert is.
            return false;
        }

        public bool Invert { get; set; } = false;
    }
}
