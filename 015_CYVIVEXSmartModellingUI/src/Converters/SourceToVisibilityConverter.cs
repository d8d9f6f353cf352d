/*
 * Shows an element only when the bound Source value equals the Source member named by the
 * converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using CYVIVEX.SmartModelling.UI.Modules.Pickers;

namespace CYVIVEX.SmartModelling.UI.Converters
{
    public class SourceToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is Source)
                {
                    // The parameter is parsed case-insensitively, so "project" matches
                    // Source.PROJECT. A null value, a non-Source value, or a parameter naming no
                    // member all collapse the element.
                    if (Enum.TryParse<Source>(System.Convert.ToString(parameter), true, out Source parsedSource))
                    {
                        if ((Source)value == parsedSource)
                            return Visibility.Visible;
                        return Visibility.Collapsed;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
