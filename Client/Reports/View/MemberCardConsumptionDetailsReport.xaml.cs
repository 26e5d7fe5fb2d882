/*
 * Shows a member-card consumption detail report for the configured report hotel. A single
 * ReportInPutPar instance, PAR, holds the query filters. The date pickers and the card number box
 * write into PAR as they change, but the report reads it only when DisplayReport runs, which
 * happens in the constructor and on the query button. Data requests come through crp_OnLoadData or
 * OnLocateDataSource. Both return the card records for DataSet1 and a one-item list holding PAR
 * itself for DataSet2.
 */
using Common;
using Model.HotelService;
using Model.MemberService;
using Model.ServiceConnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TUMember = Model.MemberService.TUMember;

namespace Reports.View
{
    /// <summary>
    /// MemberCardConsumptionDetailsReport.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardConsumptionDetailsReport : UserControl
    {
        private GrapeCity.ActiveReports.Document.PageDocument document;
        private string hotelName = string.Empty;
        private TUMember tuMember;
        private CommReport crp = new CommReport();

        /// <summary>
        /// The default range runs from midnight yesterday to one second before tomorrow's midnight,
        /// that is 23:59:59 today, so both whole days are included.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar
        {
            StartTime = DateTime.Now.Date.AddDays(-1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
        };
        public MemberCardConsumptionDetailsReport()
        {
            InitializeComponent();

            PAR.HotelCode = CommonEnums.ReportHotelCode;
            // The handler is subscribed before the first DisplayReport call so that the initial
            // render can already fetch its data sets.
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            // First throws if the hotel search returns nothing, so construction fails without a
            // matching hotel record.
            THHotel queryHotel = HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First();
            hotelName = queryHotel._name;
            this.BeginDate.DateTimeText = PAR.StartTime.ToString();
            this.EndDate.DateTimeText = PAR.EndTime.ToString();
            crp.DisplayReport(this.ReportViewer, "MemberCardConsumptionDetailsRpt.rdlx", hotelName, null);
        }

        //获得数据源
        private void OnLocateDataSource(object sender, GrapeCity.ActiveReports.LocateDataSourceEventArgs args)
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
            // The business type is overwritten on every load, so the query always targets this one
            // card business type whatever else PAR holds.
            PAR.BusinessType = Constants.YYXM_JS_SK_HYK;
            return MemberConnect.SelectTuMembeCardRecord(PAR);
        }
        private object GetDateData()
        {
            // The second data set binds to PAR itself, so the report can print the same parameters
            // the query ran with.
            return new List<ReportInPutPar> { PAR };
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(this.ReportViewer, "MemberCardConsumptionDetailsRpt.rdlx", hotelName, null);
        }
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("会员卡消费明细表");
        }

        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picker text that does not parse leaves the previous start time in place rather than
            // clearing it.
            PAR.StartTime = DateTime.TryParse(this.BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }

        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.EndTime = DateTime.TryParse(this.EndDate.DateTimeText, out DateTime end) ? end : PAR.EndTime;
        }

        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //如果卡号为空
            if (this.CardNo.Text.Trim().Length == 0)
            {
                // Whitespace-only text clears the card filter to null instead of storing an empty
                // string.
                PAR.MemberCard = null;
                return;
            }
            PAR.MemberCard = this.CardNo.Text.Trim();
        }


    }
}
