using System;
using System.Globalization;
using System.Windows.Data;

namespace CheckInStandard.View
{
    /// <summary>Shows the view models' LimitGo flag (0 no limit, 1 limited check-in window) as a check box.</summary>
    public class LimitGoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt16(value) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (short)(true.Equals(value) ? 1 : 0);
        }
    }
}
