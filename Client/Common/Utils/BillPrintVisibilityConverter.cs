/*
 * Binding converter that shows a bill-print element only for certain setting codes. The ten codes
 * listed map to Visibility.Visible, and every other string, including null, maps to
 * Visibility.Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Common.Utils
{
    public class BillPrintVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visible;
            string setting = (string)value;
            // Matching is exact and case-sensitive, so a code differing only in case or suffix
            // collapses the element. A value that is not a string fails the cast above with
            // InvalidCastException.
            switch (setting)
            {
                case "YW-JS-YJ-XJ":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-YJ-YHK":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-YJ-HYDB":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-YJ-YSQ":
                    visible = Visibility.Visible;
                    break;

                case "YW-JS-YJ-WXinPay":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-YJ-AliPay":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-SK-WXinPay":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-SK-AliPay":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-TK-WeChatPay":
                    visible = Visibility.Visible;
                    break;
                case "YW-JS-TK-AliPay":
                    visible = Visibility.Visible;
                    break;

                default:
                    visible = Visibility.Collapsed;
                    break;
            }

            return visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: a binding that writes back throws NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
