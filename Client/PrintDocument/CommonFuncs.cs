/*
 * Static helpers for the print code. Two of them walk the WPF visual tree: one goes down to find
 * an element by name, and one goes up to find an element of an exact type. The third splits a
 * decimal amount string into uppercase Chinese digit characters, one per money position, and
 * writes them onto a deposit print model. The methods share no state and can be called in any
 * order.
 */
using System.Windows;
using System.Windows.Media;
using System;
using System.Linq;
using Common.ShowWindow;
using Model.HotelService;
using Model.ServiceConnect;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using Common.Event;
using System.Printing;
using Common.SQLite;

namespace PrintDocument
{
    public class CommonFuncs
    {
        //为了找到这个对象
        //必须从我们的根对象开始，并向下级对象遍历，直到找到我们想要的对象
        //通过对象树 from parent to chid ，另一个方法是获得一个对象的父对象
        public static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Searches depth-first in child order. Each child's Name is checked before its own
            // subtree is searched, so the first match reached in that order wins. Null comes back
            // when the whole subtree has no match.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                //找到孩子的名字，如果找到 name 返回这个孙子的对象
                string controlName = child.GetValue(Control.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }

                T result = FindVisualChildByName<T>(child, name);
                if (result != null) return result;
            }
            return null;
        }

        public static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            // Walks up one parent at a time until the element's runtime type equals T exactly. A
            // subclass of T does not stop the walk, and reaching the root returns null.
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        public static void GetNumInMoney(string money, DepositPrintModelS printModel)
        {
            string upperDigits = "零壹贰叁肆伍陆柒捌玖";
            // The text before the dot is the whole yuan amount and must parse as an Int32. Only
            // the first two digits after the dot are ever read.
            string[] moneyParts = money.Split('.');
            int integerPart = Convert.ToInt32(moneyParts[0]);
            string[] arr = new string[10];
            int position = 2;
            int z;
            // Fen (arr[0]) and jiao (arr[1]) start as 零, so an amount with no dot gets zero for
            // both.
            arr[0] = "零";
            arr[1] = "零";
            if (moneyParts.Length > 1)
            {
                // Each fraction digit picks its character by index into upperDigits. With two or
                // more digits the first becomes jiao and the second fen, so "123.45" gives jiao 肆
                // and fen 伍. One digit sets only jiao, and a trailing dot leaves both as 零.
                if (moneyParts[1].Length > 1)
                {
                    arr[1] = upperDigits.Substring(Convert.ToInt32(moneyParts[1].Substring(0, 1)), 1);
                    arr[0] = upperDigits.Substring(Convert.ToInt32(moneyParts[1].Substring(1, 1)), 1);
                }
                else if (moneyParts[1].Length == 1)
                    arr[1] = upperDigits.Substring(Convert.ToInt32(moneyParts[1].Substring(0, 1)), 1);
                else
                {
                    arr[1] = upperDigits.Substring(0, 1);
                    arr[0] = upperDigits.Substring(0, 1);
                }
            }
            position = 2;
            while (true)
            {
                // Peels decimal digits off from the lowest up, writing yuan at arr[2], tens at
                // arr[3] and so on. Once the last digit is written, every position up to arr[6] is
                // filled with 零. Tracing 123: 叁 goes to 2, 贰 to 3, 壹 to 4, then 零 to 5 and 6.
                arr[position] = upperDigits.Substring(integerPart % 10, 1);
                if (integerPart < 10)
                {
                    z = position + 1;
                    while (z <= 6)
                    {
                        arr[z] = "零";
                        z++;
                    }
                    break;
                }
                integerPart = integerPart / 10;
                position++;
            }
            printModel.Second = arr[0];//分
            printModel.Jiao = arr[1];//角
            printModel.Yuan = arr[2];//元
            printModel.Ten = arr[3];//十
            printModel.Hundred = arr[4];//百
            printModel.Thousand = arr[5];//千
            printModel.Tenthousand = arr[6];//万
            // arr[7] is written only when the integer part has six or more digits, so for smaller
            // amounts HundredThousand receives null.
            printModel.HundredThousand = arr[7];//十万
        }

    }

}
