/*
 * Shows the invoiced account detail report for the configured hotel in an ActiveReports viewer and
 * exports it to Excel. The constructor loads the AccountDetailRpt.rdlx layout into the one
 * document used for both preview and export, hooks OnLocateDataSource, and calls Init, which sets
 * today's range, looks up the hotel name and loads the document into the viewer. When the report
 * asks for data, OnLocateDataSource sends DataSet1 to load_data and DataSet2 to GetDateData, which
 * supplies the header range. load_data reads the filter controls, queries HotelConnect and turns
 * each returned row dictionary into a model through DetailAccountsConverter. beginDate and endDate
 * are shared fields: they are refreshed on each data request and stamped onto every row.
 */
#region 引用命名空间

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO;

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
    public partial class AccountDetailReport : System.Windows.Controls.UserControl
    {
        #region 报表加载

        /// <summary>
        /// 当前文件所在位置
        /// </summary>
        private string CurrentFileLocation = System.AppDomain.CurrentDomain.BaseDirectory + @"Reports\AR\";
        /// <summary>
        /// 报表文档，在页面显示及导出文件时使用
        /// </summary>
        PageDocument document;

        /// <summary>
        /// 报表控件，用于在界面显示相关预览
        /// </summary>
        PageReport report;

        #endregion

        /// <summary>
        /// Hotel name looked up in Init and handed to the report's first parameter by Load_Report;
        /// it stays empty until Init runs.
        /// </summary>
        string hotelName = string.Empty;

        /// <summary>
        /// Start of the queried range, seeded to midnight today and overwritten from BeginDate each
        /// time load_data or GetDateData runs. A null from the control is passed to the query as
        /// is, and becomes DateTime.MinValue in the range row and on each detail row.
        /// </summary>
        DateTime? beginDate = DateTime.Now.Date;

        /// <summary>
        /// End of the range: today + 1 day − 1 second gives 23:59:59 of the current day. A null
        /// value becomes DateTime.MaxValue in the range row and on the detail rows.
        /// </summary>
        DateTime? endDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

        /// <summary>
        /// 结账
        /// </summary>
        public AccountDetailReport()
        {
            this.InitializeComponent();

            // The layout is read from Reports\AR under the application's base directory, so
            // construction depends on that file being there.
            report = new PageReport(new System.IO.FileInfo(CurrentFileLocation + "AccountDetailRpt.rdlx"));
            document = new PageDocument(report);
            // Subscribed before Init loads the document into the viewer, so the handler is in
            // place when the report first asks for data.
            document.LocateDataSource += OnLocateDataSource;

            Init();
        }

        public void Init()
        {
            // Gives the pickers the same default range as the fields, so the first data request
            // reads today 00:00:00 to 23:59:59.
            BeginDate.SelectedValue = DateTime.Now.Date;
            EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            // Takes the first hotel matching CommonEnums.ReportHotelCode; an empty result makes
            // First throw, and then Init and the constructor fail.
            hotelName = HotelConnect.SearchHHotel(
                new THHotel { _hotel_code = CommonEnums.ReportHotelCode })
                .First()
                ._name;
            Load_Report();
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        public void Load_Report()
        {
            // Appends the hotel name to the default values of the report's first parameter before
            // the document is shown.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(hotelName);
            ReportViewer.LoadDocument(document);
        }

        #region 载入报表数据

        /// <summary>
        /// Routes requests by data source and data set name; any other name leaves args.Data unset.
        /// Both data sets come from DataSource1.
        /// </summary>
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
            try
            {
                string orderNo = null;
                string roomNo = null;
                string name = null;
                // Dispatcher.Invoke runs the reads synchronously on the controls' UI thread, so
                // the locals and date fields are filled before the query, whichever thread raised
                // the event.
                Dispatcher.Invoke(new Action(() =>
                {
                    beginDate = this.BeginDate.SelectedValue;
                    endDate = this.EndDate.SelectedValue;
                    orderNo = this.OrderNo.Text;
                    roomNo = this.RoomNo.Text;
                    name = this.Name.Text;
                }));

                List<AccountDetailRptModel> DetailAccountsCollection = new List<AccountDetailRptModel>();

                // Filters by the selected range and hotel code, plus order number, room number and
                // name as typed; each row comes back as a dictionary from column name to value.
                Dictionary<object, object>[] DetailAccounts = HotelConnect.SelectInvoicedDetailAccounts(new THAccounts
                {
                    _consume_time = beginDate,
                    _consume_time2 = endDate, 
                    _no = orderNo,
                    _room_no = roomNo,
                    _name = name,
                    _hotel_code = CommonEnums.ReportHotelCode
                });

                DetailAccountsCollection = DetailAccountsConverter(DetailAccounts);

                return DetailAccountsCollection;
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so a failed query or conversion reaches
                // whoever raised LocateDataSource.
                throw;
            }

        }

        private object GetDateData()
        {

            // Refreshes the range fields from the pickers the same way load_data does, so the
            // header range matches the range that was queried.
            Dispatcher.Invoke(new Action(() =>
            {
                beginDate = this.BeginDate.SelectedValue;
                endDate = this.EndDate.SelectedValue;
            }));

            List<ReportDateModel> data = new List<ReportDateModel>();
            // DataSet2 is one row holding the range. Null ends become MinValue or MaxValue, so the
            // row always has both dates.
            var model = new ReportDateModel()
            {
                StartTime = this.beginDate ?? DateTime.MinValue,
                EndTime = this.endDate ?? DateTime.MaxValue,
            };
            data.Add(model);
            return data;
        }
        #endregion

        #region 数据转换

        /// <summary>
        /// Turns each row dictionary into one AccountDetailRptModel, keeping the input order. Keys
        /// are matched by their ToString; unknown keys are ignored and absent keys leave the
        /// model's defaults. For a null value, Convert.ToDecimal gives 0 and Convert.ToString gives
        /// an empty string.
        /// </summary>
        private List<AccountDetailRptModel> DetailAccountsConverter(Dictionary<object, object>[] dictionaries)
        {
            List<AccountDetailRptModel> DetailAccountsCollection = new List<AccountDetailRptModel>();

            for (int i = 0; i < dictionaries.Count(); i++)
            {
                AccountDetailRptModel model = new AccountDetailRptModel();

                string ArrivalTime = string.Empty;
                string LeaveTime = string.Empty;

                string invoic_state = string.Empty;
                string in_state = string.Empty;
                foreach (var item in dictionaries[i])
                {
                    switch (item.Key.ToString())
                    {
                        case "order_no":
                            model.OrderNo = Convert.ToString(item.Value);
                            break;
                        //消费统计
                        case "room_price":
                            model.RoomPrice = Convert.ToDecimal(item.Value);
                            break;
                        case "minibar_consumption":
                            model.MiniBar = Convert.ToDecimal(item.Value);
                            break;
                        //支付统计
                        case "cash_deposit":
                            model.CashDeposit = Convert.ToDecimal(item.Value);
                            break;
                        case "cash_collection":
                            model.CashCollection = Convert.ToDecimal(item.Value);
                            break;
                        case "cash_refund":
                            model.CashRefund = Convert.ToDecimal(item.Value);
                            break;
                        case "bank":
                            model.Bank = Convert.ToDecimal(item.Value);
                            break;
                        case "member_card":
                            model.MemberCard = Convert.ToDecimal(item.Value);
                            break;
                        case "wxin_pay":
                            model.WXinPay = Convert.ToDecimal(item.Value);
                            break;
                        case "wxin_refund":
                            model.WXinRefund = Convert.ToDecimal(item.Value);
                            break;
                        case "gua":
                            model.Gua = Convert.ToDecimal(item.Value);
                            break;
                        case "ali_pay":
                            model.AliPay = Convert.ToDecimal(item.Value);
                            break;
                        case "ali_refund":
                            model.AliRefund = Convert.ToDecimal(item.Value);
                            break;
                        case "credit_in_pay":
                            model.CreditInPay = Convert.ToDecimal(item.Value);
                            break;
                        case "other_pay":
                            model.OtherPay = Convert.ToDecimal(item.Value);
                            break;
                        //时间和状态
                        case "room_no":
                            model.RoomNo = Convert.ToString(item.Value);
                            break;
                        case "invoic_state":
                            invoic_state = Convert.ToString(item.Value);
                            break;
                        case "in_state":
                            in_state = Convert.ToString(item.Value);
                            break;
                        case "name":
                            // A null or empty guest name is skipped, so Name keeps the model's
                            // default.
                            if (string.IsNullOrEmpty(Convert.ToString(item.Value)))
                            { break; }
                            model.Name = Convert.ToString(item.Value);
                            break;
                        case "team_name":
                            if (string.IsNullOrEmpty(Convert.ToString(item.Value)))
                            { break; }
                            model.TeamName = Convert.ToString(item.Value);
                            break;
                        case "in_time":
                            // Formatted as month/day and 24-hour time with no year; null gives an
                            // empty string.
                            ArrivalTime = item.Value == null ? string.Empty : Convert.ToDateTime(item.Value).ToString("MM/dd HH:mm");
                            break;
                        case "out_time":
                            LeaveTime = item.Value == null ? string.Empty : Convert.ToDateTime(item.Value).ToString("MM/dd HH:mm");
                            break;
                    }
                }
                // A nonempty team name replaces the guest name, so group bookings are listed under
                // the team.
                model.Name = string.IsNullOrEmpty(model.TeamName) ? model.Name : model.TeamName;
                model.ArrivalTime = ArrivalTime;
                model.LeaveTime = LeaveTime;
                model.TotalConsumption = model.RoomPrice + model.MiniBar;
                // Example: a deposit of 500, a collection of 200 and a refund of 100 give 600.
                model.TotalCash = model.CashDeposit + model.CashCollection - model.CashRefund;  //总现金=现金预付+现金收款-现金退款
                model.TotalAli = model.AliPay - model.AliRefund;//总支付宝=支付宝-支付宝退款
                model.TotalWXin = model.WXinPay - model.WXinRefund;//总微信=微信-微信退款
                // Sums every payment channel, using the net cash, Alipay and WeChat figures, so
                // refunds are not subtracted a second time. Example: TotalCash 600, Bank 300,
                // TotalAli 50 and all others 0 give 950.
                model.TotalPay = model.Bank + model.MemberCard + model.TotalAli + model.Gua + model.TotalWXin + model.CreditInPay + model.OtherPay + model.TotalCash;
                // Every row carries the same range, which load_data read just before the
                // conversion.
                model.BeginTime = beginDate ?? DateTime.MinValue;
                model.EndTime = endDate ?? DateTime.MaxValue;
                DetailAccountsCollection.Add(model);
            }
            return DetailAccountsCollection;
        }

        #endregion

        /// <summary>
        /// Reloads the shared document into the viewer. No filters are passed here; load_data and
        /// GetDateData read them from the controls when the report requests data.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Report();
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only an OK result exports; cancelling the dialog leaves everything as it was.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "*.xls|.xls";
                saveFileDialog.FileName = "结账明细表";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Xls format, written to a single sheet.
                    var ExcelRenderingExtension = new ExcelRenderingExtensionSettings { FileFormat = FileFormat.Xls, MultiSheet = false };
                    var PdfRenderingExtension = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // Splits the chosen path into its folder (the Parent of the path) and the file
                    // name without its extension; the provider creates the output file from these.
                    var fsp = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(saveFileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(saveFileDialog.FileName).Name));
                    // Renders the same document the viewer shows, through the Excel extension with
                    // the settings above.
                    document.Render(PdfRenderingExtension, fsp, ExcelRenderingExtension.GetSettings());

                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any failure during rendering or writing shows one generic message, and the
                // exception itself is dropped.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }
}
