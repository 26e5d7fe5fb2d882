/*
 * Shows a unit consumption summary over a date range, by default from the first of this month to
 * the end of today. PAR also carries optional creator and unit-name filters. One handler,
 * crp_OnLoadData, serves the main report's DataSet1 and DataSet2 and the child report's
 * ChildDataSet1. A hyperlink click stores the link's Id and type in fields, then renders the named
 * child report in a modal ChildrenRpt. The CommReport behind that child report is wired to the
 * same handler. For the child query, load_dataDetails sets UnitCode, BusinessType and
 * ChildReportType on the shared PAR, then restores them, so the main report's filters survive.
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
using Reports.ReportCommon;

namespace Reports.View
{
    /// <summary>
    /// 单位消费汇总表
    /// </summary>
    public partial class UnitConsumeSummaryReport : UserControl
    {
        private CommReport crp = new CommReport();
        //报表数据库列字符串
        private string hotelName = string.Empty;                                     //账户名字符串
        /// <summary>
        /// The range runs from the first of the month at 00:00 to today 23:59:59.
        /// </summary>
        private ReportInPutPar PAR = new ReportInPutPar() { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1) };   //报表查询条件
        //报表内敛的编号
        private string ID = "";                                                      //消费编号字符串
        /// <summary>
        /// Link type saved by ReportViewer_HyperLink and read by load_dataDetails through
        /// GetBusinessType.
        /// </summary>
        private string TYPEMONEY = "";
        public UnitConsumeSummaryReport()
        {
            InitializeComponent();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            hotelName = HotelConnect.SearchHHotel(new THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();

            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.DisplayReport(ReportViewer, "UnitConsumeSummaryReport.rdlx", hotelName);
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "UnitConsumeSummaryReport.rdlx", hotelName);
        }
        /// <summary>
        /// 给ReportViewer控件加载父报表数据
        /// </summary>
        /// <param name="rds">ReportDataSet的实体类</param>
        /// <returns></returns>
        object crp_OnLoadData(ReportDataSet rds)
        {
            // Main and child reports share this router. A child render that asks for DataSet1 or
            // DataSet2 also gets the main data.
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
            // Unrecognised data set names get null.
            return null;
        }
        object load_data()
        {
            return HotelConnect.SelectUnitConsumeSummary(PAR);
        }
        //绑定需要的打印相关的信息
        object GetDateData()
        {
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
            crp.ExprtOut("单位消费汇总表");
        }
        //开始日期指定
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        //结束日期指定
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any time on day D becomes D 23:59:59. A failed parse keeps the old end.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end.Date.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }

        private void salesman_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cbi = (sender as Telerik.Windows.Controls.RadComboBox).SelectedItem as ComboBoxItem;
            // cbi is null if the selection is cleared; that or a null Value removes the filter.
            if (cbi != null && cbi.Value != null)
            {
                PAR.Creater = cbi.Value.ToString();
                return;
            }
            PAR.Creater = null;
        }

        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copied on every keystroke. An emptied box yields an empty string, not null.
            PAR.UnitName = UnitName.Text;
        }
        /// <summary>
        /// 报表内联操作
        /// </summary>
        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {
            //子报表的数据源加载
            CommReport crp = new CommReport();
            // This local CommReport hides the field and serves only the child window. Its data
            // requests reach load_dataDetails through ChildDataSet1.
            crp.OnLoadData += crp_OnLoadData;

            string HyperLinkStr = e.HyperLink.ToString(); //获得当前点击报表内联的参数字符串

            Dictionary<object, object> keyValues = CommStaticMethod.HyperLinkToDictionary(HyperLinkStr); //参数字符串转字典        

            // The indexer throws KeyNotFoundException if the link lacks "Id" or "type".
            ID = keyValues["Id"].ToString(); //获得报表内联参数编号
            TYPEMONEY = keyValues["type"].ToString(); //获得报表内联参数消费类型

            string childredReportName = keyValues["ChildrenReportName"] + ".rdlx"; //获得子报表的报表名

            //弹出子报表程序
            ChildrenRpt childrenRpt = new ChildrenRpt();
            // The child report is rendered with an empty hotel name.
            crp.DisplayReport(childrenRpt.Children_ReportViewer, childredReportName, "");

            e.Handled = true;

            childrenRpt.Owner = Application.Current.MainWindow;
            childrenRpt.ShowDialog();
        }
        /// <summary>
        /// 加载需要的报表子数据源
        /// </summary>
        /// <returns></returns>
        object load_dataDetails()
        {
            // This copies the reference, not the object, so the main report's values are restored
            // after the query.
            ReportInPutPar PAR = this.PAR;
            // Saved before the try so that finally restores them even if the server call throws.
            var oldUnitCode = PAR.UnitCode;
            var oldBusinessType = PAR.BusinessType;
            var oldChildReportType = PAR.ChildReportType;
            try
            {
                PAR.UnitCode = ID; //加载报表内联参数编号
                // Example: a link type of "ff" gives "YW-SR-FF-". "FF" or any other value gives
                // "YW-SR-XF-".
                PAR.BusinessType = GetBusinessType(TYPEMONEY); //加载报表内联参数消费类型
                PAR.ChildReportType = "1"; //加载子报表的类型
                CommChildReport[] Daylist = HotelConnect.SelectCommChildReport(PAR);
                // The list is built before finally runs, so the restore does not affect the
                // returned data.
                return Daylist.ToList();
            }
            finally
            {
                PAR.UnitCode = oldUnitCode;
                PAR.BusinessType = oldBusinessType;
                PAR.ChildReportType = oldChildReportType;
            }
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        /// <param name="TYPEMONEY">主菜单字段：菜单</param>
        /// <returns></returns>
        private string GetBusinessType(string TYPEMONEY)
        {
            // The comparison is case-sensitive against lowercase "ff".
            if (TYPEMONEY == "ff")
            {
                return "YW-SR-FF-"; //房费
            }
            else
            {
                return "YW-SR-XF-"; //其他消费
            }
        }
    }
}
