/*
 * Shows a stock-in detail report for the hotel in CommonEnums.ReportHotelCode, from the first of
 * the current month to the end of today by default. The date pickers write PAR's dates as they
 * change, while the warehouse combo box and goods-name box are copied into PAR only when the
 * search button is clicked. CommReport requests data through crp_OnLoadData, which returns
 * WareHouseConnect rows for PAR as DataSet1 and a one-row period and hotel header as DataSet2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using Model;
using Model.ServiceConnect;
using Model.WWarehouseService;

namespace Reports.View
{
    /// <summary>
    /// PutInDetailReport.xaml 的交互逻辑
    /// </summary>
    public partial class PutInDetailReport : UserControl
    {
        private CommReport crp = new CommReport();
        private string hotelName = string.Empty;
        /// <summary>
        /// StartTime is midnight on the 1st of this month; EndTime is midnight tomorrow minus one
        /// second, so 23:59:59 today.
        /// </summary>
        ReportInPutParStore PAR = new ReportInPutParStore { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1) };
        public PutInDetailReport()
        {
            InitializeComponent();

            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First() throws if no hotel matches the code, which stops construction.
            hotelName = HotelConnect.SearchHHotel(new Model.HotelService.THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            // The pickers show PAR's defaults as current-culture text, which the SelectionChanged
            // handlers parse back with the same culture.
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();
            PAR.HotelCode = CommonEnums.ReportHotelCode;

            // Warehouses are fetched once, with an empty filter object, to fill the combo box.
            ObservableCollection<Model.WWarehouseService.TWWarehouse> warehouses = WareHouseConnect.SearchWWarehouse(new Model.WWarehouseService.TWWarehouse(), "1");

            foreach (TWWarehouse item in warehouses)
            {
                var com = new ComboBoxItem { Value = item._warehouse_code, Text = item._warehouse_title };
                comCardType.Items.Add(com);
            }
            // The "全部" entry goes to index 0 with value 0 and is selected by default.
            comCardType.Items.Insert(0, new ComboBoxItem { Text = "全部", Value = 0 });
            comCardType.SelectedIndex = 0;
            crp.DisplayReport(ReportViewer, "PutInDetailReport.rdlx", hotelName);
        }

        #region 搜索
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // The Value becomes text, so the first entry's 0 reads "0" and is stored as null
            // instead of a warehouse code; any entry whose value prints as "0" is treated the same
            // way.
            PAR.WareHouseCode = (comCardType.SelectedItem as ComboBoxItem).Value.ToString();
            if (PAR.WareHouseCode == "0")
            {
                PAR.WareHouseCode = null;
            }
            // The goods name is trimmed; an empty box gives an empty string, not null.
            PAR.GoodsName = txtCardNum.Text.Trim();
            crp.DisplayReport(ReportViewer, "PutInDetailReport.rdlx", hotelName);
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// Data sets other than DataSet1 and DataSet2 of DataSource1 get null.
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
        private object load_data()
        {
            return WareHouseConnect.SelectPutInDetailReport(PAR);
        }
        /// <summary>
        /// One header row for DataSet2, built from the current PAR dates and the hotel name.
        /// </summary>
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
        #endregion

        #region 导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("入库明细表");
        }
        #endregion

        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The text is parsed with the current culture; text it cannot read leaves the
            // previous value in place.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }

        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // EndTime is updated on its own; the two dates are read together only when the report
            // loads.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end : PAR.EndTime;
        }
    }
}
