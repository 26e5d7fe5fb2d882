/*
 * Converts a review state to a bool, not a Visibility. States 0 and 1 give false and every other
 * value, e.g. 2, gives true; ConvertBack always returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Common.Utils
{
    /// <summary>
    ///  0 审核中 1  已审核 2 审核失败
    /// </summary>
    public class IntToVisiable : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int temp = (int)value;
            bool back = true;
            if (temp == 1 || temp == 0)
            {
                back = false;
            }
            return back;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isTrue = (bool)value;
            return null;
        }
    }
}
