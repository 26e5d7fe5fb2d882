/*
 * Shows a summary report from SelectMediConsumeSummary for the configured report hotel, filtered
 * by a date range, an optional creator and a name text held in PAR. The pickers and filter
 * controls only update PAR, and the query reads it when the constructor or the search button
 * redraws the report. crp_OnLoadData answers DataSet1 with summary rows, DataSet2 with a header
 * row and ChildDataSet1 with drill-down rows. Clicking a report link stores the link's Id and type
 * in fields. It then renders the named child rdlx in a modal window through a new CommReport wired
 * to the same callback, so its rows come from load_dataDetails.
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
    /// 中介消费汇总表
    /// </summary>
    public partial class MediConsumeSummaryReport : UserControl
    {
        private CommReport crp = new CommReport();

        /// <summary>
        /// 酒店名称
        /// </summary>
        private string hotelName = string.Empty;

        /// <summary>
        /// Defaults to the first of the month through the end of today. Example: on 15 March it
        /// runs from 1 March 00:00:00 to 15 March 23:59:59.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar()
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
        };

        /// <summary>
        /// Hold the last clicked link's Id and type; load_dataDetails reads them, so they are set
        /// before the child report asks for ChildDataSet1.
        /// </summary>
        string ID = "";
        string TYPEMONEY = "";
        public MediConsumeSummaryReport()
        {
            InitializeComponent();
            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First() throws if no hotel matches the report hotel code.
            hotelName = ServiceConnect.HotelConnect.SearchHHotel(new Model.HotelService.THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();
            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;
            crp.DisplayReport(ReportViewer, "MediConsumeSummaryReport.rdlx", hotelName, null);
        }

        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="rds"></param>
        /// <returns></returns>
        private object crp_OnLoadData(ReportDataSet rds)
        {
            // Names must match the datasets declared in the main and child rdlx files; any other
            // name gets null.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "ChildDataSet1")
            {
                return load_dataDetails();
            }
            return null;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "MediConsumeSummaryReport.rdlx", hotelName, null);
        }

        private object load_data()
        {
            return ServiceConnect.HotelConnect.SelectMediConsumeSummary(PAR);
        }


        private object GetDateData()
        {
            List<ReportDateModel> List = new List<ReportDateModel>();
            var model = new ReportDateModel();
            model.StartTime = PAR.StartTime.Value;
            model.EndTime = PAR.EndTime.Value;
            // The hotel name goes into the header row as well as the report title.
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
            crp.ExprtOut("中介消费汇总表");
        }


        /// <summary>
        /// 开始时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A picked end is widened to the end of its day. Example: 20 March 10:00 becomes 20
            // March 23:59:59. Text that does not parse keeps the previous end.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end.Date.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }
        private void salesman_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // selected is null when the selection is cleared; that or a null Value removes the filter.
            var selected = (sender as RadComboBox).SelectedItem as ComboBoxItem;
            if (selected != null && selected.Value != null)
            {
                // Only stored; the creator filter applies when the report is next redrawn.
                PAR.Creater = selected.Value.ToString();
            }
            else
            {
                PAR.Creater = null;
            }
        }
        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and reads UnitName instead of the sender; a cleared box
            // stores an empty string.
            PAR.MediName = UnitName.Text;
        }
        #endregion
        #region 子报表
        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {
            // A new local CommReport, hiding the field of the same name, renders into the child
            // viewer; subscribing crp_OnLoadData lets ChildDataSet1 be answered by
            // load_dataDetails.
            CommReport crp = new CommReport();
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            string HyperLink = e.HyperLink.ToString();
            // The link must carry Id, type and ChildrenReportName; a missing key makes the indexer
            // throw KeyNotFoundException.
            var ibt = Reports.ReportCommon.CommStaticMethod.HyperLinkToDictionary(HyperLink);
            // These fields are set before DisplayReport below, because the child report's data
            // request reads them.
            ID = ibt["Id"].ToString();
            TYPEMONEY = ibt["type"].ToString();
            string ReportNmae = ibt["ChildrenReportName"].ToString() + ".rdlx";
            ChildrenRpt childrenrpt = new ChildrenRpt();
            // The child report gets an empty hotel name as its title.
            crp.DisplayReport(childrenrpt.Children_ReportViewer, ReportNmae, "", null);
            e.Handled = true;
            childrenrpt.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the child window closes, with the main window as owner.
            childrenrpt.ShowDialog();
        }
        private void OnLocateDataSourceDetails(object sender, LocateDataSourceEventArgs args)
        {
            args.Data = load_dataDetails();
        }
        /// <summary>
        /// 子报表的数据
        /// </summary>
        /// <returns></returns>
        private object load_dataDetails()
        {
            ReportInPutPar PAR1 = PAR;
            // The child query is narrowed to the clicked unit and to a business-type prefix
            // derived from the link's type, with child report type "2".
            PAR1.UnitCode = ID;
            PAR1.BusinessType = GetBusinessType(TYPEMONEY);
            PAR.ChildReportType = "2";
            // The result is turned into a list for the report data source.
            var Result = ServiceConnect.HotelConnect.SelectCommChildReport(PAR1);

            return Result.ToList();
        }
        /// <summary>
        /// 转交易类型
        /// </summary>
        /// <param name="TYPEMONEY"></param>
        /// <returns></returns>
        string GetBusinessType(string TYPEMONEY)
        {
            // The comparison is case-sensitive: only the exact string "ff" gives the FF prefix,
            // and every other value, null included, gives the XF prefix.
            return TYPEMONEY == "ff" ? "YW-SR-FF-" : "YW-SR-XF-";
        }
        #endregion
    }
}
