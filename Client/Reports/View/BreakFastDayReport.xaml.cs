/*
 * Shows a one-day report whose rows come from UserConnect.SelectBreakFastDayReport, plus a header
 * row holding the date range and hotel name. The constructor fills PAR with today's range and the
 * report hotel code, looks up the hotel name, hooks crp_OnLoadData and renders. When the report
 * asks for data, crp_OnLoadData sends DataSet1 to the server query and every other data set to the
 * header row. A date change rewrites both ends of PAR, so the next render covers only the chosen
 * day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Reports.ReportCommon;
using ReportInPutPar = Model.UserService.ReportInPutPar;

namespace Reports.View
{
    /// <summary>
    /// 早餐券发放日报
    /// </summary>
    public partial class BreakFastDayReport : UserControl
    {
        //报表数据库列字符串
        private string hotelName = string.Empty; //账户名字符串
        /// <summary>
        /// Default range is today from 00:00:00 to 23:59:59. EndTime is midnight of the next day
        /// minus one second.
        /// </summary>
        private ReportInPutPar PAR = new ReportInPutPar() { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1) };   //报表查询条件
        private CommReport crp = new CommReport();

        public BreakFastDayReport()
        {
            InitializeComponent();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First() throws if no hotel matches the report hotel code, so the control cannot be
            // built without that hotel.
            hotelName = HotelConnect.SearchHHotel(new THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()
                                     ._name;
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.DisplayReport(ReportViewer, "BreakFastDayReport.rdlx", hotelName);
        }
        /// <summary>
        /// 给ReportViewer控件加载数据
        /// </summary>
        /// <param name="rds">ReportDataSet的实体类</param>
        /// <returns></returns>
        object crp_OnLoadData(ReportDataSet rds)
        {
            // Only DataSource1/DataSet1 gets the report rows.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else
            {
                // Any other data set name, including one the report does not define, receives the
                // single header row.
                return GetDateData();
            }
           
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Re-renders using PAR as the date handler last left it.
            crp.DisplayReport(ReportViewer, "BreakFastDayReport.rdlx", hotelName);
        }
        object load_data()
        {      
            return UserConnect.SelectBreakFastDayReport(PAR);
        }
        //绑定需要的打印相关的信息
        object GetDateData()
        {
            // The report expects a list, so the one header record is wrapped in a list.
            List<ReportDateModel> dateModelList = new List<ReportDateModel>();
            ReportDateModel dateModel = new ReportDateModel();
            dateModel.StartTime = PAR.StartTime.Value;
            dateModel.EndTime = PAR.EndTime.Value;
            dateModel.HotelName = hotelName;
            dateModelList.Add(dateModel);
            return dateModelList;
        }
        //报表导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("早餐券发放日报");
        }
        //开始日期指定
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the text fails to parse, the previous start is kept.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
            // The end is the parsed moment plus one day minus one second. A midnight value for day
            // D therefore gives D 23:59:59. A failed parse keeps the old end.
            PAR.EndTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime day) ? day.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }
  
    }
}
