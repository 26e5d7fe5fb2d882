/*
 * Shows a check-in order detail report for the hotel in CommonEnums.ReportHotelCode over the range
 * set in the begin and end date pickers, with drill-down into account entries. init stores the
 * range in PAR, resolves the hotel name and displays OrderByCheckinSpecialRpt.rdlx. The viewer
 * then requests DataSet1, the rows queried with code "3", and DataSet2, a single row describing
 * the range. A hyperlink click stores the clicked order number, or every order of a group, in
 * fields and opens a modal child report. GetchildSource reads those fields to build that report's
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using MessageBox = System.Windows.MessageBox;
using Telerik.Windows.Controls;
using Model;
using Model.UserModels;
using Model.UserService;
using Model.HotelModels;
using Reports.ReportCommon;
using Reports.ReportModels;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.SectionReportModel;
using GrapeCity.ActiveReports.Viewer.Win;
using GrapeCity.ActiveReports.Viewer.Wpf;
using GrapeCity.ActiveReports.Document;
using Model.ServiceConnect;
using Model.HotelService;
using GrapeCity.ActiveReports.Export.Excel;
using GrapeCity.ActiveReports.Export.Excel.Section;
using ReportInPutPar = Model.HotelService.ReportInPutPar;
using TUOrderRela = Model.UserService.TUOrderRela;

namespace Reports.View
{
    /// <summary>
    /// OrderByCheckinSpecialReport.xaml 的交互逻辑
    /// </summary>
    public partial class OrderByCheckinSpecialReport : UserControl
    {
        /// <summary>
        /// The document from the latest init, which export writes out, so export reflects the most
        /// recent search.
        /// </summary>
        private PageDocument document;
        private string hotelName = string.Empty;

        /// <summary>
        /// Set by load_data through the dispatcher just before the detail query uses them.
        /// </summary>
        private DateTime? begintime = null;
        private DateTime? endtime = null;

        /// <summary>
        /// The constructor's call to init replaces these month-to-date defaults with the picker
        /// values before any report is shown.
        /// </summary>
        private ReportInPutPar PAR = new ReportInPutPar() { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), EndTime = DateTime.Now };

        /// <summary>
        /// 单体酒店下多个组团单子
        /// </summary>
        private List<string> ordernos = new List<string>();
        /// <summary>
        /// 组团下的单子
        /// </summary>
        private string orderno = string.Empty;

        public OrderByCheckinSpecialReport()
        {
            InitializeComponent();
            this.BeginDate.SelectedValue = DateTime.Now.Date;
            // Ending one millisecond before the next midnight makes the default range cover all of
            // today, 00:00:00.000 through 23:59:59.999.
            this.EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            // Displays the report immediately, which also guarantees document is non-null for
            // export.
            init();
        }
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            document.ExprtOut("特殊房入住订单明细表");
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Searching re-runs init, which re-reads the pickers and rebuilds the report.
            init();
        }

        private void init()
        {
            // A null picker falls back to the same full-day default used at construction.
            if (this.BeginDate.SelectedValue == null)
            {
                this.BeginDate.SelectedValue = DateTime.Now.Date;
            }
            if (this.EndDate.SelectedValue == null)
            {
                this.EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            }
            // DataSet2 shows this snapshot, while DataSet1 reads the pickers again at request
            // time.
            PAR.StartTime = this.BeginDate.SelectedValue;
            PAR.EndTime = this.EndDate.SelectedValue;

            THHotel conditon = new THHotel();
            conditon._hotel_code = CommonEnums.ReportHotelCode;                 //酒店Code
            // First() throws InvalidOperationException when no hotel matches the code, so
            // construction or search would fail.
            hotelName = HotelConnect.SearchHHotel(conditon).First()._name;      //酒店名称

            // The callback supplies the data sets by name, and the returned document is kept for
            // export.
            document = ReportViewer.DisplayReport("OrderByCheckinSpecialRpt.rdlx", this.OnLocateDataSource, hotelName);
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Requests for any other data source or data set name leave args.Data unset.
            if (args.DataSourceName == "DataSource1")
            {
                switch (args.DataSetName)
                {
                    case "DataSet1":
                        args.Data = load_data();
                        break;
                    case "DataSet2":
                        args.Data = GetDateData();
                        break;
                }
            }
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        private object load_data()
        {
            // Dispatcher.Invoke runs the reads synchronously on the thread that owns the pickers,
            // as WPF requires. Both fields are set before the query below runs.
            this.Dispatcher.Invoke
                (
                    new Action(
                    () =>
                    {
                        this.begintime = this.BeginDate.SelectedValue;
                        this.endtime = this.EndDate.SelectedValue;
                    }
                    )
                );
            // The query result is returned unchanged as DataSet1's data.
            return UserConnect.GetCheckInDetailByStandCode(begintime, endtime, "3", CommonEnums.ReportHotelCode.ToString());
        }

        private object GetDateData()
        {
            List<ReportDateModel> datelist = new List<ReportDateModel>();
            ReportDateModel date_model = new ReportDateModel();
            // A one-item list carries the range, and a null bound becomes MinValue or MaxValue.
            date_model.StartTime = this.PAR.StartTime ?? DateTime.MinValue;
            date_model.EndTime = this.PAR.EndTime ?? DateTime.MaxValue;
            datelist.Add(date_model);

            return datelist;
        }

        /// <summary>
        /// Handles a report link by parsing its key/value pairs. A groupmark of "1" collects all
        /// order numbers sharing relacode. The handler then stores the clicked order number and
        /// opens the named child report in a modal window.
        /// </summary>
        private void ReportViewer_HyperLink(object sender, HyperLinkEventArgs e)
        {
            var reports = new CommReport();
            reports.OnLoadData += OnLocateDataSource;
            string link = e.HyperLink.ToString();
            // Indexing throws KeyNotFoundException if the link lacks groupmark, orderno or
            // ChildrenReportName.
            Dictionary<object, object> dic = CommStaticMethod.HyperLinkToDictionary(link);
            // Reset on each click, so a group's orders do not carry over into a later single-order
            // drill-down.
            ordernos = new List<string>();
            //如果是选中组团，传订单数组  给总账单
            if (dic["groupmark"].ToString() == "1")
            {
                var orderlist = UserConnect.QueryAllTUOrderRelaPage
                    (new TUOrderRela() { _hotelcode = CommonEnums.ReportHotelCode, _rela_code = dic["relacode"].ToString() }, null).List;
                foreach (var item in orderlist)
                {
                    ordernos.Add(item.UOrder._order_no);
                }
            }
            orderno = dic["orderno"].ToString();
            string childrenreport = dic["ChildrenReportName"].ToString() + ".rdlx";
            var childreport = new ChildrenRpt();
            // The fields above are set before this call, and the OnLoadData handler routes the
            // child report's data request to GetchildSource.
            reports.DisplayReport(childreport.Children_ReportViewer, childrenreport, "", null);
            e.Handled = true;
            childreport.Owner = System.Windows.Application.Current.MainWindow;
            // Blocks until the child window closes, with the main window as its owner.
            childreport.ShowDialog();
        }

        /// <summary>
        /// Supplies data only for ChildDataSet1 of DataSource1 and returns null otherwise.
        /// </summary>
        private object OnLocateDataSource(ReportDataSet rds)
        {
            object data = null;
            if (rds.DataSource == "DataSource1" && rds.DataSet == "ChildDataSet1")
            {
                data = GetchildSource();
            }
            return data;
        }

        /// <summary>
        /// Produces one OrderCheckChild per account entry. A non-empty ordernos yields the entries
        /// of each of its orders in sequence and takes precedence over orderno. Otherwise only
        /// orderno's entries are used.
        /// </summary>
        private object GetchildSource()
        {
            //减免部分、结算部分消费部分
            List<OrderCheckChild> childlist = new List<OrderCheckChild>();
            var accountlist = HotelConnect.QueryHAccountsPage(new THAccounts() { _hotel_code = CommonEnums.ReportHotelCode, _no = orderno }, null).List.ToList();
            if (ordernos.Count() > 0)
            {
                foreach (string order in ordernos)
                {
                    //子账页
                    var zhanglist = HotelConnect.QueryHAccountsPage(new THAccounts() { _hotel_code = CommonEnums.ReportHotelCode, _no = order }, null).List.ToList();
                    foreach (var zcell in zhanglist)
                    {
                        OrderCheckChild cell = new OrderCheckChild();
                        // Amounts default to zero and change only when the business type matches
                        // below.
                        cell.consumemoney = 0;
                        cell.jsmoney = 0;
                        cell.no = zcell._no;
                        cell.name = zcell._name;
                        cell.room_no = zcell._room_no;
                        cell.Creater = zcell._creater;
                        // Creator ids other than "System" are swapped for the user's name, and
                        // First() throws if the id matches no user.
                        if (zcell._creater != "System")
                        {
                            cell.Creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = zcell._creater }).First()._name;
                        }
                        cell.consume_time = zcell._consume_time;
                        cell.businessname = zcell.BusinessName;
                        cell.class_no = zcell._class_no;
                        // The checks are separate substring tests. A type containing both codes
                        // sets both amounts, and one containing neither keeps both at zero. For
                        // example, a type containing "YW-JS" with _money 50 gives jsmoney 50 and
                        // consumemoney 0.
                        if (zcell._business_type.Contains("YW-SR"))
                        {
                            cell.consumemoney = zcell._money;
                        }
                        if (zcell._business_type.Contains("YW-JS"))
                        {
                            cell.jsmoney = zcell._money;
                        }
                        childlist.Add(cell);
                    }
                }
            }
            else
            {
                // Uses the same mapping as the group branch, applied only to orderno's entries.
                foreach (var zcell in accountlist)
                {
                    OrderCheckChild cell = new OrderCheckChild();
                    cell.consumemoney = 0;
                    cell.jsmoney = 0;
                    cell.no = zcell._no;
                    cell.name = zcell._name;
                    cell.room_no = zcell._room_no;
                    cell.Creater = zcell._creater;
                    if (zcell._creater != "System")
                    {
                        cell.Creater = WareHouseConnect.SearchHUser(new THUser() { _user_id = zcell._creater }).First()._name;
                    }
                    cell.consume_time = zcell._consume_time;
                    cell.businessname = zcell.BusinessName;
                    cell.class_no = zcell._class_no;
                    if (zcell._business_type.Contains("YW-SR"))
                    {
                        cell.consumemoney = zcell._money;
                    }
                    if (zcell._business_type.Contains("YW-JS"))
                    {
                        cell.jsmoney = zcell._money;
                    }
                    childlist.Add(cell);
                }
            }
            return childlist;
        }
    }
}
