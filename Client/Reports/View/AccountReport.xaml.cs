/*
 * Shows the 冲调 account report for the configured hotel through ReportViewer.DisplayReport and
 * passes the resulting document to ExprtOut for export. init copies the picker range into PAR,
 * looks up the hotel name and rebuilds the document. OnLocateDataSource then sends DataSet1 to
 * load_data, which reads the pickers again and queries HotelConnect.SelectRedHaccounts. It sends
 * DataSet2 to GetDateData, which reports the range saved in PAR.
 */
#region 引用命名空间

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using Common;
using Model.ServiceConnect;
using Model.HotelService;
using Reports.ReportModels;

using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.PageReportModel;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports;

#endregion

namespace Reports.View
{
    public partial class AccountRedReport : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 报表文档，在页面显示及导出文件时使用
        /// </summary>
        PageDocument document;

        string hotelName = string.Empty;
        DateTime? begintime = null;
        DateTime? endtime = null;

        /// <summary>
        /// Range for the header row. The seed value (first of the month to now) is replaced from
        /// the pickers in init before any report is built.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar()
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now
        };

        /// <summary>
        /// 冲调查询
        /// </summary>
        public AccountRedReport()
        {
            this.InitializeComponent();
            BeginDate.SelectedValue = DateTime.Now.Date;
            // The end is today + 1 day − 1 ms, which is 23:59:59.999 today.
            EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            init();
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the document from the most recent init, with the title 冲调报表.
            document.ExprtOut("冲调报表");
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the document, so PAR and the header range take the current picker values.
            init();
        }

        private void init()
        {
            PAR.StartTime = this.BeginDate.SelectedValue;
            PAR.EndTime = this.EndDate.SelectedValue;
            hotelName = HotelConnect.SearchHHotel(
                new THHotel { _hotel_code = CommonEnums.ReportHotelCode })
                .First()
                ._name;
            // Builds and shows a new document from AccountRedRpt.rdlx with the hotel name; the
            // returned document is kept for export.
            document = ReportViewer.DisplayReport(
                 "AccountRedRpt.rdlx",
                    OnLocateDataSource,
                    hotelName);
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {

            if (args.DataSourceName == "DataSource1")
            {

                if (args.DataSetName == "DataSet1")
                {
                    args.Data = load_data();
                }
                if (args.DataSetName == "DataSet2")
                {
                    args.Data = GetDateData();
                }
            }
        }

        private object load_data()
        {
            // Reads the pickers on the UI thread. These fields feed only the query; the header
            // range comes from PAR.
            Dispatcher.Invoke(new Action(() =>
            {
                begintime = this.BeginDate.SelectedValue;
                endtime = this.EndDate.SelectedValue;
            }));

            var RedHaccounts = HotelConnect.SelectRedHaccounts(new THAccounts
            {
                _hotel_code = CommonEnums.ReportHotelCode,
                _consume_time = this.begintime,
                _consume_time2 = this.endtime
            });
            // Returned as HotelConnect gives it, with no conversion.
            return RedHaccounts;
        }

        private object GetDateData()
        {
            List<ReportDateModel> data = new List<ReportDateModel>();
            var model = new ReportDateModel()
            {
                StartTime = this.PAR.StartTime ?? DateTime.MinValue,
                EndTime = PAR.EndTime ?? DateTime.MaxValue,
            };
            data.Add(model);
            return data;
        }
    }
}
