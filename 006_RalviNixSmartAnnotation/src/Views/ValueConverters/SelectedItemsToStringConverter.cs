/*
 * Shows the titles of the selected direction items as one comma-separated string, for display
 * only; ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.ViewModels;
using System.Windows.Data;

namespace RalviNix.SmartAnnotation.Views.ValueConverters
{
    public class SelectedItemsToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is IEnumerable<ElementDirectionModel> elementDirectionModels)
            {
                // Items whose Selected is false or null are left out. Example: A and C selected
                // and B not gives "A, C". Any other input gives an empty string.
                return string.Join(", ", elementDirectionModels.Where(item => item.Selected == true).Select(item => item.Title));
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
