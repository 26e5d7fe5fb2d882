/*
 * Shows the shift handover detail report for one shift number, with that shift's account entries
 * listed order by order. On construction, init finds the first shift whose _whether is 1, puts its
 * number into the ClassNo box and looks up the hotel name, and then the report is displayed. Each
 * time the viewer asks for data, OnLocateDataSource copies ClassNo.Text into classNo. DataSet1 and
 * DataSet2 are then built from that number. The shift picker dialog and the search button only
 * change ClassNo or redisplay the report, so a new shift number takes effect on the next display.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using System.Collections.Generic;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Common;
using Model;
using Model.HotelService;
using Model.UserModels;
using System.Windows.Resources;
using Reports.ReportModels;
using Report.Models;
using System.Windows;
using Common.CommonLogic;
using Common.IService;
using Common.Service;
using PageUtil = Model.RoomModels.PageUtil;

namespace Reports.View
{
    /// <summary>
    /// CheckoutShiftSchedueByOrderReport.xaml 的交互逻辑
    /// </summary>
    public partial class CheckoutShiftSchedueByOrderReport : System.Windows.Controls.UserControl
    {
        private PageDocument document;

        string hotelName = string.Empty;
        /// <summary>
        /// Written only by OnLocateDataSource, and shared by load_data and load_data_set2 so both
        /// data sets use the same shift number.
        /// </summary>
        string classNo = string.Empty;

        public CheckoutShiftSchedueByOrderReport()
        {
            InitializeComponent();
            init();
            document = this.ReportViewer.DisplayReport("CheckoutShiftSchedueByOrderRpt.rdlx", this.OnLocateDataSource, hotelName);
        }

        //报表数据绑定
        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Dispatcher.Invoke runs the read of the text box on the UI thread and waits for it,
            // whichever thread raises the callback.
            this.Dispatcher.Invoke(new Action(() =>
            {
                classNo = ClassNo.Text;
            }));

            if (args.DataSourceName == "DataSource1")
            {
                if (args.DataSetName == "DataSet1")
                {
                    args.Data = load_data();
                }
                if (args.DataSetName == "DataSet2")
                {
                    args.Data = load_data_set2();
                }
            }

        }
        //报表数据
        private object load_data()
        {
            //账单记录            
            THShift model = new THShift
            {
                _no = classNo,
                _hotelcode = CommonEnums.ReportHotelCode
            };
            // Only the first page is requested, of size Constants.Pagesize.
            DataPage<THShift> poages = ServiceConnect.HotelConnect.SearchHShiftPage(model, new PageUtil
            {
                _pagesize = Constants.Pagesize,
                _pageIndex = Constants.PageIndex
            });
            return poages.List.ToList();
        }

        private object load_data_set2()
        {
            List<Model.HotelModels.Accounts> list = ServiceConnect.HotelConnect.QueryHAccountsPage(new THAccounts { _hotel_code = CommonEnums.ReportHotelCode, _class_no = classNo }, null).List.ToList();//基础

            // Only sub-account entries of business type YW-CZ-SR are merged into the base account
            // rows.
            List<THUnitAccount> listPoint = ServiceConnect.HotelConnect.SearchHUnitAccount(new THUnitAccount() { _hotel_code = CommonEnums.ReportHotelCode, _class_no = classNo,_business_type="YW-CZ-SR"}).ToList(); //子账

            // This first instance starts with an empty business type and zero money. If there are
            // no sub-account entries, it is the placeholder row added below.
            Model.HotelModels.Accounts accohnrt = new Model.HotelModels.Accounts
            {
                _business_type = string.Empty,
                _money = 0
            };

            foreach (var ite in listPoint)
            {
                accohnrt._no = ite._order_no;
                accohnrt._id = ite._id;
                accohnrt.BusinessName = ite._business_detail;
                accohnrt._business_type = ite._business_type;
                accohnrt._name = ite._card_no;
                accohnrt._money = ite._money;
                accohnrt._business_detail = ite._business_detail;
                accohnrt._consume_time = ite._time;
                list.Add(accohnrt);
                // A fresh instance after each add keeps every added row a distinct object; reusing
                // one would make all rows show the last entry's values.
                accohnrt = new Model.HotelModels.Accounts();
            }

            // When both queries return nothing, one placeholder row with an empty type and zero
            // money is added, so the report still gets a row.
            if (list.Count() == 0)
            {
                list.Add(accohnrt);
            }

            return list;
        }

        public void init()
        {
            //交班记录
            THShift shift = new THShift
            {
                _whether = 1,
                _hotelcode = CommonEnums.ReportHotelCode
            };
            DataPage<THShift> results = ServiceConnect.HotelConnect.SearchHShiftPage(shift, new PageUtil
            {
                _pagesize = Constants.Pagesize,
                _pageIndex = Constants.PageIndex
            });
            // If no shift matches, ClassNo keeps whatever text it already had.
            if (results.List.Count > 0)
            {
                ClassNo.Text = results.List.First()._no;
            }


            // First() throws if no hotel matches the report hotel code.
            hotelName = ServiceConnect.HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
        }


        private void RadButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Redisplaying raises OnLocateDataSource again, which picks up the current ClassNo
            // text.
            document = this.ReportViewer.DisplayReport("CheckoutShiftSchedueByOrderRpt.rdlx", this.OnLocateDataSource, hotelName);
        }

        private void ClassName_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SelectClass selectClass = new SelectClass();
            selectClass.ShowDialog();
            // An empty shiftNo, as when the dialog is closed without a choice, leaves the current
            // shift number in place.
            if (!string.IsNullOrEmpty(selectClass.shiftNo))
            {
                ClassNo.Text = selectClass.shiftNo;
            }
        }


        private void Export_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            document.ExprtOut("交班明细表(发生-按订单)");
        }
    }
}
