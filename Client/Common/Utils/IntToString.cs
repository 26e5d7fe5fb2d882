/*
 * Binding converter between the integer review states 0 to 3 and their text labels, in both
 * directions.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Common.Utils
{
    /// <summary>
    /// 0 审核中  1  已审核 2 审核失败 3待审核
    /// </summary>
    public class IntToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws; any other number, e.g. 4, yields
            // an empty string.
            int temp = (int)value;
            string back = string.Empty;

            switch (temp)
            {
                case 0:
                    back = "审核中";
                    break;
                case 1:
                    back = "已审核";
                    break;
                case 2:
                    back = "审核失败";
                    break;
                case 3:
                    back = "待审核";
                    break;
            }
            return back;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sign = (string)value;

            int back = 0;
            // Unrecognised text, including null, converts back to 0, the same value as 审核中.
            switch (sign)
            {
                case "审核中" :
                    back = 0;
                    break;
                case "已审核":
                    back = 1;
                    break;
                case "审核失败":
                    back = 2;
                    break;
                case "待审核":
                    back = 3;
                    break;
            }
            return back;
        }
    }
}
