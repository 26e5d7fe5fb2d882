/*
 * Shows a summary report from SelectMediBillSummary for the configured report hotel, filtered by a
 * date range, an optional creator and a name text. PAR is the single filter object: the date
 * pickers, the combo box and the text box only update it. The query reads PAR when the constructor
 * or the search button redraws the report through CommReport. crp_OnLoadData serves the summary
 * rows for DataSet1 and one header row with the range and hotel name for DataSet2.
 */
using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using Model.HotelService;   
using Model.ServiceConnect;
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
    /// 中介挂账汇总表
    /// </summary>
    public partial class MediBillSummaryReport : UserControl
    {
        private CommReport crp = new CommReport();

        /// <summary>
        /// 酒店名称
        /// </summary>
        private string hotelName = string.Empty;

        /// <summary>
        /// The end is midnight tomorrow minus one second. Example: on 15 March at 10:00 the range
        /// is 1 March 00:00:00 to 15 March 23:59:59.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar()
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
        };

        public MediBillSummaryReport()
        {
            InitializeComponent();
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;
            // First() throws if no hotel matches the report hotel code.
            hotelName = ServiceConnect.HotelConnect.SearchHHotel(new Model.HotelService.THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();
            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;
            crp.DisplayReport(ReportViewer, "MediBillSummaryReport.rdlx", hotelName, null);
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Redraws the report so the query runs again with every filter now held in PAR.
            crp.DisplayReport(ReportViewer, "MediBillSummaryReport.rdlx", hotelName, null);
        }


        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="rds"></param>
        /// <returns></returns>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            // Dataset names must match those in MediBillSummaryReport.rdlx; any other name gets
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
            return ServiceConnect.HotelConnect.SelectMediBillSummary(PAR);
        }


        private object GetDateData()
        {
            List<ReportDateModel> List = new List<ReportDateModel>();
            var model = new ReportDateModel();
            // Both times are set by the initializer and the pickers only replace them with parsed
            // values, so Value is present here.
            model.StartTime = PAR.StartTime.Value;
            model.EndTime = PAR.EndTime.Value;
            // The hotel name goes into the header row as well as into the title passed to
            // DisplayReport.
            model.HotelName = hotelName;
            List.Add(model);
            return List;
        }
        #region 报表数据事件
        /// <summary>
        /// 导出excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("中介挂账汇总表");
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
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A picked end is widened to the end of its day, so the whole last day is included.
            // Example: 20 March 10:00 becomes 20 March 23:59:59. Text that does not parse keeps
            // the previous end.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end.Date.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }

        private void salesman_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // selected is null when the selection is cleared; that or a null Value removes the filter.
            var selected = (sender as RadComboBox).SelectedItem as ComboBoxItem;
            if (selected != null && selected.Value != null)
            {
                // Only stored here; the creator filter takes effect when the report is next
                // redrawn.
                PAR.Creater = selected.Value.ToString();
            }
            else
            {
                PAR.Creater = null;
            }
        }
        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reads UnitName instead of the sender and runs on every keystroke; a cleared box
            // stores an empty string, not null.
            PAR.MediName = UnitName.Text;
        }
        #endregion
    }
}
