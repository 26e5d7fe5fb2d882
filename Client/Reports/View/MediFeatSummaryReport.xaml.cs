/*
 * Shows the intermediary performance summary report for a date range, an optional salesperson and
 * the report hotel, and exports it to Excel. PAR holds the query conditions: the picker and combo
 * handlers update it, and SalesComm.SetPar is applied to it before each redisplay. CommReport
 * draws the report and asks for data through crp_OnLoadData. That callback returns the summary
 * query for DataSet1 and a one-row header carrying the range and hotel name for DataSet2.
 */
using Common;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Reports.ReportCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Windows = System.Windows;

namespace Reports.View
{
    /// <summary>
    /// 中介业绩汇总表
    /// </summary>
    public partial class MediFeatSummaryReport : UserControl
    {
        /// <summary>
        /// 公共报表 类
        /// </summary>
        CommReport crp = new CommReport();
        /// <summary>
        /// 宾馆名称
        /// </summary>
        string hotelName = string.Empty;
        /// <summary>
        /// The default range runs from the first of the current month at midnight to 23:59:59
        /// today. On the 15th, for example, it covers the 1st through the 15th inclusive.
        /// </summary>
        private ReportInPutPar PAR = new ReportInPutPar()
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1),
        };

        public MediFeatSummaryReport()
        {
            InitializeComponent();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            // Attached before the first DisplayReport so the initial display can fetch its
            // datasets.
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First throws if no hotel matches the report hotel code.
            hotelName = HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            BeginDate.DateTimeText = this.PAR.StartTime.ToString();
            EndDate.DateTimeText = this.PAR.EndTime.ToString();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.DisplayReport(this.ReportViewer, "MediFeatSummaryRpt.rdlx", hotelName);
            SalesComm.SetSalesWrapPanel(wp1);
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // SetPar is applied to PAR before redrawing, and the data callbacks then read the
            // result.
            SalesComm.SetPar(wp1, PAR);
            crp.DisplayReport(this.ReportViewer, "MediFeatSummaryRpt.rdlx", hotelName);
        }

        #region -----委托代理 LoadDataDelegate 返回数据 DataSource-----
        /// <summary>
        /// CommReport.DisplayReport 方法 LoadDataDelegate
        /// 返回数据集
        /// </summary>
        /// <param name="rds"></param>
        /// <returns></returns>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            // DataSet1 gets the summary rows, DataSet2 the header row; any other dataset receives
            // null.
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
        /// <summary>
        /// 获得当前条件内容
        /// </summary>
        /// <returns></returns>
        private object load_data()
        {
            // Passes the whole PAR, so range, hotel code and salesperson filter all apply.
            return HotelConnect.SelectMediFeatSummaryReport(PAR);
        }
        /// <summary>
        /// 获得当前选择时间范围
        /// </summary>
        /// <returns></returns>
        private object GetDateData()
        {
            List<ReportDateModel> list = new List<ReportDateModel>();
            ReportDateModel dm = new ReportDateModel();
            // The casts require both bounds to be set, which the initializer and the date handlers
            // here ensure.
            dm.StartTime = (DateTime)PAR.StartTime;
            dm.EndTime = (DateTime)PAR.EndTime;
            dm.HotelName = hotelName;
            list.Add(dm);
            return list;
        }
        #endregion

        #region -----导出-----
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            // The string passed in is the export file title.
            crp.ExprtOut("销售员--中介业绩汇总表");
        }
        #endregion

        #region -----选择查询条件-----

        private void BeginDate_SelectionChanged(object sender, Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the typed text is parsed, and its time is kept as typed. Text that does not
            // parse leaves the previous start unchanged.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }

        private void EndDate_SelectionChanged(object sender, Windows.Controls.SelectionChangedEventArgs e)
        {
            // A parsed end is pushed to the last second of its day, so the whole end day is
            // included; for example, noon on the 3rd becomes 23:59:59 on the 3rd.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end.Date.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }

        private void salesman_SelectionChanged(object sender, Windows.Controls.SelectionChangedEventArgs e)
        {
            // item is null when the selection is cleared; that or a null Value clears the
            // salesperson filter.
            var item = (sender as RadComboBox).SelectedItem as ComboBoxItem;
            if (item != null && item.Value != null)
            {
                // The filter holds the item's value as a string.
                PAR.Creater = item.Value.ToString();
            }
            else
            {
                PAR.Creater = null;
            }
        }
        #endregion

    }
}
