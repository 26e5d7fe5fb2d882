/*
 * Builds and reads a panel of user checkboxes: SetSalesWrapPanel adds one unchecked box per user
 * returned by SearchHUser, labelled with the name and tagged with the user id, and SetPar turns
 * the checked boxes' tags into par.CreaterList.
 */
using System.Collections.Generic;
using System.Linq;

namespace Reports.ReportCommon
{
    public class SalesComm
    {
        public static void SetSalesWrapPanel(System.Windows.Controls.WrapPanel wp)
        {
            var result = Model.WareHouseConnect.SearchHUser(new Model.HotelService.THUser() { _salesman = 1, _hotel_code = Common.CommonEnums.ReportHotelCode});

            foreach (Model.HotelService.THUser t in result)
            {
                System.Windows.Controls.CheckBox ck = new System.Windows.Controls.CheckBox();
                ck.FontSize = 15;
                ck.Width = 80;
                ck.IsChecked = false;
                ck.Content = t._name;
                ck.Tag = t._user_id;
                wp.Children.Add(ck);
            }
        }

        public static void SetPar(System.Windows.Controls.WrapPanel wp, Model.HotelService.ReportInPutPar par)
        {
            bool flag = true;
            List<string> list = new List<string>();
            foreach (object t in wp.Children)
            {
                // Every child is expected to be a CheckBox; any other child yields null here and
                // the next line throws.
                System.Windows.Controls.CheckBox ck = t as System.Windows.Controls.CheckBox;
                if ((bool)ck.IsChecked)
                {
                    list.Add(ck.Tag.ToString());
                    flag = false;
                }
            }
            // With no box checked CreaterList becomes null rather than an empty array.
            if (flag)
            {
                par.CreaterList = null;
            }
            else
            {
                par.CreaterList = list.ToArray();
            }
        }

    }
}
