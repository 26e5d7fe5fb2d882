/*
 * Two-way converter between an int flag and a check box's bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GlobalParametersSetting.View
{
    /// <summary>Shows the editors' 0/1 flag (IsCheck) in a check box: 1 is checked.</summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed int equal to 1 gives true; 0, 2, null or any other type give false.
            return value is int && (int)value == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True gives 1; false, null or a non-bool value gives 0.
            return value is bool && (bool)value ? 1 : 0;
        }
    }
}
