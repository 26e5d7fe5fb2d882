/*
 * Shows breakfast vouchers whose state is "回收" for one chosen day, drawn into ReportViewer through
 * the CommReport helper. The constructor looks up the hotel name, wires crp_OnLoadData as the data
 * callback and draws the report once, and the query button redraws it. Each time the report asks
 * for data, the callback returns either the voucher rows or a one-row header built from PAR and
 * the hotel name, so PAR's dates at that moment decide both. Picking a date in BeginDate moves PAR
 * to that day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Telerik.Windows.Controls;

using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel;
using GrapeCity.ActiveReports.Rendering.IO;
using GrapeCity.ActiveReports.Viewer;
using GrapeCity.ActiveReports.Viewer.Win;
using GrapeCity.ActiveReports.Export.Excel.Page;


namespace Reports.View
{
    /// <summary>
    /// 早餐券回收明细表
    /// </summary>
    public partial class BreakFastRecycleRpt : UserControl
    {
        private string hotelName = string.Empty;
        /// <summary>
        /// PAR starts as today: start at midnight and end one second before the next midnight, so
        /// 00:00:00 to 23:59:59.
        /// </summary>
        private Model.UserService.ReportInPutPar PAR = new Model.UserService.ReportInPutPar
            {
                StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day),
                EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
            };

        private CommReport crp = new CommReport();

        public BreakFastRecycleRpt()
        {
            InitializeComponent();

            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;

            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);

            // First() throws if the lookup returns no hotel for ReportHotelCode, so the control
            // cannot be built without a matching hotel.
            hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(
                new Model.HotelService.THHotel
                {
                    _hotel_code = Common.CommonEnums.ReportHotelCode
                }).First()._name;

            BeginDate.DateTimeText = PAR.StartTime.ToString();

            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;

            // The callback is wired before this call, so it can supply rows as soon as the report
            // asks for them.
            crp.DisplayReport(ReportViewer, "BreakFastRecycleRpt.rdlx", hotelName, null);

           
        }


        private object crp_OnLoadData(ReportDataSet rds)
        {
            // Only the DataSource1/DataSet1 pair gets voucher rows; any other data set request
            // falls through to the single header row.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            return GetDateData(); ;
        }


        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            
            crp.DisplayReport(ReportViewer, "BreakFastRecycleRpt.rdlx", hotelName, null);
        }

        private object load_data()
        {
            // The filter carries the state, the hotel code and PAR's range, read at the moment the
            // report requests data.
            var result = Model.ServiceConnect.UserConnect.SearchBreakfastVoucher(new Model.HotelService.TUBreakfastVoucher
            {
                _state = "回收",
                _hotelCode = Common.CommonEnums.ReportHotelCode,
                _valid_date1 = PAR.StartTime.Value,
                _valid_date = PAR.EndTime.Value
            });
            return result;
        }

        private object GetDateData()
        {

            // A one-element list gives the report's header data set a single row with the range
            // and the hotel name.
            List<ReportDateModel> result = new List<ReportDateModel>();

            ReportDateModel rm = new ReportDateModel();

            rm.StartTime = PAR.StartTime.Value;
            rm.EndTime = PAR.EndTime.Value;
            rm.HotelName = hotelName;

            result.Add(rm);

            return result;
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("早餐券回收明细表");
           
        }

        private void BeginDate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Both ends come from the same BeginDate text, so the range always spans one day, and
            // text that does not parse keeps the previous values. The end is the parsed value plus
            // one day minus one minute, so a chosen midnight gives 23:59 of that day, not the
            // constructor's 23:59:59.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
            PAR.EndTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime day) ? day.AddDays(1).AddMinutes(-1d) : PAR.EndTime;
        }
        

    }
}
