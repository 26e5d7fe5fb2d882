/*
 * Shows breakfast vouchers whose state is "发放" between two chosen times, drawn into ReportViewer
 * through the CommReport helper. The constructor looks up the hotel name, puts today's range into
 * both pickers, wires crp_OnLoadData and draws the report once. The query button redraws it. Each
 * time the report asks for data, the callback returns either the voucher rows or a one-row header
 * built from PAR and the hotel name. The BeginDate and EndDate pickers each move one end of PAR
 * independently.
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
    /// Interaction logic for BreakFastSendReport.xaml
    /// </summary>
    public partial class BreakFastSendReport : UserControl
    {
        private string hotelName = string.Empty;
        /// <summary>
        /// PAR starts as today, from midnight to one second before the next midnight (00:00:00 to
        /// 23:59:59).
        /// </summary>
        private Model.UserService.ReportInPutPar PAR = new Model.UserService.ReportInPutPar
            {
                StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day),
                EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
            };

        private CommReport crp = new CommReport();

        public BreakFastSendReport()
        {
            InitializeComponent();

            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;

            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);

            // First() throws if no hotel matches ReportHotelCode, so construction fails without
            // one.
            hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(
                new Model.HotelService.THHotel
                {
                    _hotel_code = Common.CommonEnums.ReportHotelCode
                }).First()._name;

            // Both pickers are filled from PAR, so the first render and the shown dates agree.
            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();

            PAR.HotelCode = Common.CommonEnums.ReportHotelCode;

            crp.DisplayReport(ReportViewer, "BreakFastSendReport.rdlx", hotelName, null);

           
        }


        private object crp_OnLoadData(ReportDataSet rds)
        {
            // Only DataSource1/DataSet1 receives voucher rows; every other data set request gets
            // the header row.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            return GetDateData(); ;
        }


        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "BreakFastSendReport.rdlx", hotelName, null);
        }

        private object load_data()
        {
            // The filter carries only the state and PAR's range, and just the List of the paged
            // result is handed to the report.
            var result = Model.ServiceConnect.UserConnect.SearchBreakfastVoucherPage(new Model.HotelService.TUBreakfastVoucher
            {
                _state = "发放",
                _valid_date1 = PAR.StartTime,
                _valid_date = PAR.EndTime
            }, null).List;

            return result;
        }


        private object GetDateData()
        {

            // A one-element list gives the header data set a single row with both times and the
            // hotel name.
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
            crp.ExprtOut("早餐券发放明细");
           
        }

        private void BeginDate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // If the text does not parse, the old start is kept.
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }

        private void EndDate_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The end takes the parsed value as it is, with no extension to the end of that day,
            // and unparsable text keeps the old end.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end : PAR.EndTime;
        }

    }
}
