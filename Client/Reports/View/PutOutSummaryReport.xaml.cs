/*
 * Shows an outbound stock summary report for the configured report hotel, filtered by date range,
 * warehouse and goods name. The date pickers write into the shared ReportInPutParStore field PAR
 * as they change. The warehouse and goods filters are copied into PAR only when the query button
 * is clicked, just before the report is rebuilt. The report pulls DataSet1 from
 * WareHouseConnect.SelectPutOutSummaryReport(PAR). DataSet2 is a one-row ReportDateModel carrying
 * the date range and the hotel name.
 */
using Common;
using Model.HotelService;
using Model.ServiceConnect;
using Model.WWarehouseService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Reports.View
{
    /// <summary>
    /// 出库汇总报表
    /// </summary>
    public partial class PutOutSummaryReport : UserControl
    {
        private CommReport crp = new CommReport();
        private string hotelName = string.Empty;
        /// <summary>
        /// The default range runs from midnight on the first day of the current month to 23:59:59
        /// today, giving a month-to-date summary.
        /// </summary>
        ReportInPutParStore PAR = new ReportInPutParStore
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
        };
        public PutOutSummaryReport()
        {
            InitializeComponent();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            THHotel queryHotel =  HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First();

            hotelName = queryHotel._name; 
            this.BeginDate.DateTimeText = PAR.StartTime.ToString();
            this.EndDate.DateTimeText = PAR.EndTime.ToString();

            //绑定仓库列表
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            ObservableCollection<TWWarehouse> list = Model.WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "1");
            foreach (var item in list)
            {
                ComboBoxItem cmb = new ComboBoxItem
                {
                    Value = item._warehouse_code,
                    Text = item._warehouse_title
                };
                comCardType.Items.Add(cmb);
            }
            // 全部 is inserted at index 0 after the loop, so it sits above every warehouse. Its
            // Value is the integer 0, which RadButton_Click turns into null.
            comCardType.Items.Insert(0, new ComboBoxItem
            {
                Text = "全部",
                Value = 0
            });
            comCardType.SelectedIndex = 0;

            // This first display runs before any button click, with only the hotel and dates set
            // by this code.
            crp.DisplayReport(ReportViewer, "PutOutSummaryReport.rdlx", hotelName, null);
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Value is an object, so warehouse codes and the integer 0 both go through ToString,
            // and the all entry compares as "0".
            PAR.WareHouseCode = (comCardType.SelectedItem as ComboBoxItem).Value.ToString();
            if (PAR.WareHouseCode == "0")
            {
                PAR.WareHouseCode = null;
            }

            // An empty goods box stores an empty string here, not null.
            PAR.GoodsName = txtCardNum.Text.Trim();
            crp.DisplayReport(ReportViewer, "PutOutSummaryReport.rdlx", hotelName, null);
        }
        #region 报表使用方法
        private object crp_OnLoadData(ReportDataSet rds)
        {
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
                return load_data();
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
                return GetDateData();
            return null;
        }
        private object load_data()
        {
            return Model.WareHouseConnect.SelectPutOutSummaryReport(PAR);
        }
        private object GetDateData()
        {
            System.Collections.Generic.List<ReportDateModel> list = new System.Collections.Generic.List<ReportDateModel>();

            ReportDateModel d = new ReportDateModel();
            // Value does not throw here: both times are set in the initializer, and the date
            // handlers only ever assign a parsed date or the previous value.
            d.StartTime = PAR.StartTime.Value;
            d.EndTime = PAR.EndTime.Value;
            d.HotelName = hotelName;

            list.Add(d);
            return list;
        }
        #endregion

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("出库汇总表");
        }

        #region 条件编辑事件
        /// <summary>
        /// 选择日期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picker text that cannot be parsed as a date leaves the previous value in place.
            PAR.StartTime = DateTime.TryParse(this.BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        /// <summary>
        /// Start and end are set independently, and no check orders them before the query runs.
        /// </summary>
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.EndTime = DateTime.TryParse(this.EndDate.DateTimeText, out DateTime end) ? end : PAR.EndTime;
        }
        #endregion

    }
}
