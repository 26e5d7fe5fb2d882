/*
 * Shows a paged report of orders returned by SelectFjOrder for the logged-in user's hotel over a
 * date range that defaults to the current month. One TUOrder filter, Par, is updated by the date
 * pickers and read by the service query whenever the constructor or the search button redraws the
 * report. The shared CommReport calls crp_OnLoadData for each dataset: DataSet1 gets the order
 * rows and DataSet2 a one-row date range for the header. Clicking a report link parses it into
 * key/value pairs and stores its No. It then opens a modal child window whose report loads the
 * matching child rows for that No.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows;
using Telerik.Windows.Controls;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using Reports.ReportCommon;
using GrapeCity.ActiveReports.Export.Excel.Section;
using GrapeCity.ActiveReports.Control;
using System.IO;
using GrapeCity.ActiveReports.Section;
using Model.HotelService;
using Model.ServiceConnect;
using Common;
using Model.UserService;
using Reports;
using GrapeCity.ActiveReports.SectionDocument;
using GrapeCity.ActiveReports.SectionDocument.Section;
using GrapeCity.ActiveReports.IO;
namespace Reports.View
{
    /// <summary>
    /// 反结订单报表
    /// </summary>
    public partial class FjOrderReport : UserControl
    {
        /// <summary>
        /// Renders the rdlx into the viewer and calls crp_OnLoadData back for each dataset the
        /// report needs, so the handler is subscribed before the first DisplayReport.
        /// </summary>
        private CommReport crp = new CommReport();

        /// <summary>
        /// 酒店名称
        /// </summary>
        private string hotelName = string.Empty;

        /// <summary>
        /// The end date is derived as on the check-in screen. Example: on 15 March it is 31 March
        /// 23:59.
        /// </summary>
        private Model.UserService.TUOrder Par = new TUOrder() { _check_in_time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), _due_check_out_time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59) };
        /// <summary>
        /// Order number from the last clicked link; SearchReportDataDetails reads it when the child
        /// document locates its data, so it is set before that document is loaded.
        /// </summary>
        string No = "";

        public FjOrderReport()
        {
            InitializeComponent();
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // Rows are filtered by the logged-in user's hotel, while the title name below comes
            // from the configured report hotel code; First() throws if that search finds no hotel.
            Par._hotelcode = Common.User.GetUser()._hotel_code;
            BeginDate.DateTimeText = Par._check_in_time.ToString();
            EndDate.DateTimeText = Par._due_check_out_time.ToString();
            hotelName = ServiceConnect.HotelConnect.SearchHHotel(new Model.HotelService.THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            crp.DisplayReport(ReportViewer, "FjOrderRpt.rdlx", hotelName, null);
        }


        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="rds"></param>
        /// <returns></returns>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            // Dataset names must match those declared in FjOrderRpt.rdlx; any other dataset gets
            // null.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            return null;
        }

        private object load_data()
        {
            return ServiceConnect.UserConnect.SelectFjOrder(Par);
        }

        private object GetDateData()
        {
            List<ReportDateModel> List = new List<ReportDateModel>();
            var model = new ReportDateModel();
            model.StartTime = Par._check_in_time.Value;
            model.EndTime = Par._due_check_out_time.Value;
            List.Add(model);
            return List;
        }

        #region 报表数据事件
        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Redraws the report so the dataset callbacks run again with the dates now held in
            // Par.
            crp.DisplayReport(ReportViewer, "FjOrderRpt.rdlx", hotelName, null);
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("反结订单明细表");
           
        }

        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {
            // The link text is read as key=value pairs joined by '&' and must hold No and
            // ChildrenReportName; a missing key makes the indexer throw KeyNotFoundException.
            string HyperLink = e.HyperLink.ToString();
            var ibt = HyperLinkToDictionary(HyperLink);
            No = ibt["No"].ToString();
            string ReportNmae = ibt["ChildrenReportName"].ToString() + ".rdlx";
            // Example: ChildrenReportName=Detail loads Reports\AR\Detail.rdlx under the
            // application base directory.
            string rptFilePath = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
            PageReport report = new PageReport(new FileInfo(rptFilePath + ReportNmae));
            PageDocument doc = new PageDocument(report);
            // The child document gets its rows through this event instead of through crp, using
            // the No stored above.
            doc.LocateDataSource += new LocateDataSourceEventHandler(OnLocateDataSourceDetails);
            e.Handled = true;
            ChildrenRpt childrenrpt = new ChildrenRpt();
            childrenrpt.Children_ReportViewer.LoadDocument(doc);
            childrenrpt.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the child window closes, and the main window is its owner.
            childrenrpt.ShowDialog();
        }
        private void OnLocateDataSourceDetails(object sender, LocateDataSourceEventArgs args)
        {
            args.Data = SearchReportDataDetails();
        }
        /// <summary>
        /// 子报表的数据
        /// </summary>
        /// <returns></returns>
        public List<CommChildReport> SearchReportDataDetails()
        {
            // Queries child rows by the stored No and turns them into a list for the report data
            // source.
            var Result = ServiceConnect.HotelConnect.SelectTodayYLChildOrder(new THAccounts { _no = No });
            return Result.ToList();
        }
        /// <summary>
        /// 转交易类型
        /// </summary>
        /// <param name="TYPEMONEY"></param>
        /// <returns></returns>
        string GetBusinessType(string TYPEMONEY)
        {
            return TYPEMONEY == "FF" ? "YW-SR-FF-" : "YW-SR-XF-";
        }
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            var dictionary = new Dictionary<object, object>();
            // Example: "No=A1&ChildrenReportName=Detail" gives No → "A1" and ChildrenReportName →
            // "Detail". A part without '=' makes coll[1] throw IndexOutOfRangeException, and a
            // repeated key makes Add throw ArgumentException.
            string[] ItemString = hyperLink.Split('&');
            foreach (string itemStrings in ItemString)
            {
                var coll = itemStrings.Split('=');
                dictionary.Add(coll[0], coll[1]);
            }
            return dictionary;
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The start is parsed with the current culture; text that does not parse keeps the
            // previous start.
            Par._check_in_time = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : Par._check_in_time;
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The parsed end is stored as given, with no end-of-day adjustment; text that does not
            // parse keeps the previous end.
            Par._due_check_out_time = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end : Par._due_check_out_time;
        }
        #endregion
    }

}
