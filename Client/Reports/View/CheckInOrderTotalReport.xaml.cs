using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Reports.ReportCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows;
using Telerik.Windows.Controls;



namespace Reports.View
{
    /// <summary>
    /// 入住订单汇总表
    /// </summary>
    public partial class CheckInOrderTotalReport : UserControl
    {
         /// <summary>
         /// One CommReport per screen. Its OnLoadData handler supplies every data set the report
         /// asks for, and ExprtOut exports what this instance last displayed.
         /// </summary>
         private CommReport crp = new CommReport();

        /// <summary>
        /// 酒店名称
        /// </summary>
        private string hotelName = string.Empty;

        /// <summary>
        /// The range starts on the first day of the current month. The end is the last day of the
        /// current month at 23:59. Example: on 15 March it ends 31 March 23:59.
        /// </summary>
        private Model.UserService.TUOrder Par = new TUOrder() { _check_in_time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), _due_check_out_time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(1).AddDays(-1).AddHours(23).AddMinutes(59) };

        public CheckInOrderTotalReport()
        {
            InitializeComponent();
            // The handler must be attached before the first DisplayReport call, or the report's
            // data requests would go unanswered.
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // The query is limited to the logged-in user's hotel. The title, however, comes from
            // CommonEnums.ReportHotelCode.
            Par._hotelcode = Common.User.GetUser()._hotel_code;
            // This seeds the pickers from Par, so the filters and the displayed range start out
            // equal.
            BeginDate.DateTimeText = Par._check_in_time.ToString();
            EndDate.DateTimeText = Par._due_check_out_time.ToString();
            // First() throws if no hotel matches ReportHotelCode, so the screen cannot be built
            // without that hotel record.
            hotelName = ServiceConnect.HotelConnect.SearchHHotel(new Model.HotelService.THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            crp.DisplayReport(ReportViewer, "CheckInOrderTotal.rdlx", hotelName, null);
        }


        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="rds"></param>
        /// <returns></returns>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            // The rdlx layout names the data sets. DataSet1 holds the rows and DataSet2 holds the
            // one-row date header. Renaming either in the layout requires the same change here.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            // Any other data set gets no data.
            return null;
        }

        private object load_data()
        {
            // Par is passed as it stands at render time, so the latest picker values apply.
            return ServiceConnect.UserConnect.SelectCheckInOrderTotal(Par);
        }


        private object GetDateData()
        {
            // There is always exactly one row, so the header shows a single range.
            List<ReportDateModel> List = new List<ReportDateModel>();
            var model = new ReportDateModel();
            // .Value throws if the date is null. The field initializer and the picker handlers
            // always assign it.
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
           // Re-rendering makes the report request its data sets again, which re-reads Par.
           crp.DisplayReport(ReportViewer, "CheckInOrderTotal.rdlx", hotelName, null);
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("入住订单汇总表");
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This parses the picker text with the current culture. Text that cannot be parsed
            // leaves the previous value in place.
            DateTime begin;
            if (DateTime.TryParse(BeginDate.DateTimeText, out begin))
            {
                Par._check_in_time = begin;
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime end;
            if (DateTime.TryParse(EndDate.DateTimeText, out end))
            {
                Par._due_check_out_time = end;
            }
        }
        #endregion

    }
}
