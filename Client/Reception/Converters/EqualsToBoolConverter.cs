using System;
using System.Globalization;
using System.Windows.Data;

namespace Reception.Converters
{
    /// <summary>
    /// Checks a radio button when the bound number equals ConverterParameter; checking it sets the
    /// number to the parameter.
    /// </summary>
    public class EqualsToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (true.Equals(value) && parameter != null)
                return System.Convert.ChangeType(parameter, targetType, CultureInfo.InvariantCulture);
            return Binding.DoNothing;
        }
    }
}
