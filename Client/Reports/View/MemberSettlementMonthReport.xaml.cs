/*
 * Shows a monthly member settlement report for the hotel in CommonEnums.ReportHotelCode,
 * defaulting to the previous calendar month. The month picker writes StartTime and EndTime into
 * the shared PAR object, and the search button redraws the report through crp. CommReport asks
 * crp_OnLoadData for data sets by name: DataSet1 gets the HotelConnect rows for PAR, and DataSet2
 * gets one row with the period and hotel name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Pdf.Page;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Model.HotelService;
using Model.ServiceConnect;

namespace Reports.View
{
    /// <summary>
    /// MemberSettlementMonthReport.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSettlementMonthReport : UserControl
    {
        private CommReport crp = new CommReport();
        private string hotelName = string.Empty;
        /// <summary>
        /// StartTime is the first of last month at midnight; EndTime is midnight on the first of
        /// this month minus one second, so 23:59:59 on last month's final day.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar { StartTime = Convert.ToDateTime(DateTime.Now.AddMonths(-1).Date.ToString("yyyy-MM-01")), EndTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01")).AddSeconds(-1) };
        public MemberSettlementMonthReport()
        {
            InitializeComponent();
            
            // A zh-CN culture with the short date pattern yyyy-MM is given to the picker so its
            // text is year and month only.
            System.Globalization.CultureInfo myCI = new System.Globalization.CultureInfo("zh-CN", false);
            myCI.DateTimeFormat.ShortDatePattern = "yyyy-MM";
            BeginDate.Culture = myCI;

            BeginDate.DateTimeText = PAR.StartTime.Value.ToString("yyyy-MM");
            
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First() throws if the hotel search returns nothing, so construction fails without a
            // matching hotel record.
            hotelName = HotelConnect.SearchHHotel(new Model.HotelService.THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            PAR.HotelCode = CommonEnums.ReportHotelCode;            
            crp.DisplayReport(ReportViewer, "MemberSettlementMonthReport.rdlx", hotelName);
        }

        #region 加载数据
        /// <summary>
        /// Any pair other than DataSource1 with DataSet1 or DataSet2 gets null.
        /// </summary>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 搜索
        /// <summary>
        /// Uses the PAR values last written by BeginDate_SelectionChanged; no control is read here.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "MemberSettlementMonthReport.rdlx", hotelName);
        }
        #endregion

        private object load_data()
        {
            return HotelConnect.SelectMemberSettlementMonthReport(PAR);
        }
        private object GetDateData()
        {
            List<ReportDateModel> list = new List<ReportDateModel>();
            ReportDateModel model = new ReportDateModel();
            model.StartTime = PAR.StartTime.Value;
            model.EndTime = PAR.EndTime.Value;
            model.HotelName = hotelName;
            list.Add(model);
            return list;
        }

        #region 导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("会员结算月报");
        }
        #endregion

        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Text that does not parse keeps the previous start.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
            // The end is one second before the next month's start; for a start at midnight on the
            // 1st it is 23:59:59 on that month's last day.
            PAR.EndTime = PAR.StartTime.Value.AddMonths(1).AddSeconds(-1);
        }
    }
}
