/*
 * Shows the invoiced account summary report for the configured hotel in an ActiveReports viewer
 * and exports it to Excel. The constructor loads AccountSummaryRpt.rdlx into the one document used
 * for both preview and export and hooks OnLocateDataSource. It then calls Load, which sets today's
 * range, adds the hotel name to the first report parameter and shows the document. Each data
 * request runs load_data, which reads the range pickers and queries HotelConnect for summary rows.
 * Each row dictionary is folded into an AccountSummaryRptModel with computed income and payment
 * totals. beginDate and endDate are shared fields, refreshed on each request and stamped onto
 * every row.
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
    public partial class AccountSummaryReport : System.Windows.Controls.UserControl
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
        /// Hotel name looked up in Load and added to the first report parameter there.
        /// </summary>
        string hotelName = string.Empty;

        /// <summary>
        /// Range start, seeded to midnight today and overwritten from BeginDate in load_data; null
        /// becomes DateTime.MinValue on each row.
        /// </summary>
        DateTime? beginDate = DateTime.Now.Date;

        /// <summary>
        /// Range end at 23:59:59 today (today + 1 day − 1 second), overwritten from EndDate in
        /// load_data; null becomes DateTime.MaxValue on each row.
        /// </summary>
        DateTime? endDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

        /// <summary>
        /// 汇总
        /// </summary>
        public AccountSummaryReport()
        {
            this.InitializeComponent();
            // The layout is read from Reports\AR under the application's base directory.
            report = new PageReport(new System.IO.FileInfo(CurrentFileLocation + "AccountSummaryRpt.rdlx"));
            document = new PageDocument(report);
            // Hooked before Load shows the document, so the first data request is answered.
            document.LocateDataSource += OnLocateDataSource;
            Load();
        }

        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
            // Both pickers are set through BeginDate's dispatcher. Each Invoke runs synchronously,
            // so the dates are set before the hotel lookup and the report load.
            BeginDate.Dispatcher.Invoke(new Action(() =>
            {
                BeginDate.SelectedValue = DateTime.Now.Date;
            }));
            BeginDate.Dispatcher.Invoke(new Action(() =>
            {
                EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }));
            // An empty hotel result makes First throw, and the constructor fails.
            hotelName = HotelConnect.SearchHHotel(
                new THHotel { _hotel_code = CommonEnums.ReportHotelCode })
                .First()
                ._name;
            // Added here and not in Load_Report, so the query button's reload leaves the
            // parameter's values unchanged.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(hotelName);
            Load_Report();
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        public void Load_Report()
        {
            // Shows the shared document; the range is not passed in but read from the pickers by
            // load_data.
            ReportViewer.LoadDocument(document);
        }

        #region 载入报表数据

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Every data request gets the summary rows, whatever its data source or data set name.
            args.Data = load_data();
        }

        private object load_data()
        {
            try
            {
                // Dispatcher.Invoke reads the pickers synchronously on their UI thread, so the
                // range fields are set before the query, whichever thread raised the event.
                Dispatcher.Invoke(new Action(() =>
                {
                    beginDate = this.BeginDate.SelectedValue;
                    endDate = this.EndDate.SelectedValue;
                }));

                List<AccountSummaryRptModel> DetailAccountsCollection = new List<AccountSummaryRptModel>();

                // Filters only by range and hotel code; each returned row is a dictionary from
                // column name to value.
                Dictionary<object, object>[] DetailAccounts = HotelConnect.SelectInvoicedSummaryAccounts(new THAccounts
                {
                    _consume_time = beginDate,
                    _consume_time2 = endDate,
                    _hotel_code = CommonEnums.ReportHotelCode
                });

                DetailAccountsCollection = SummaryAccountsConverter(DetailAccounts);

                return DetailAccountsCollection;
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so query or conversion failures reach
                // whoever raised the event.
                throw;
            }

        }
        #endregion

        #region 数据转换

        /// <summary>
        /// Builds one model per dictionary, in input order, matching keys by their ToString. Keys
        /// ending in _count become Int32 counts and the rest become Decimal amounts. Unknown keys
        /// are ignored and missing ones keep the model's defaults. Convert turns a null value into
        /// 0 and throws on a non-numeric string. A fractional count is rounded to even, so 2.5
        /// becomes 2.
        /// </summary>
        private List<AccountSummaryRptModel> SummaryAccountsConverter(Dictionary<object, object>[] dictionaries)
        {
            List<AccountSummaryRptModel> DetailAccountsCollection = new List<AccountSummaryRptModel>();

            for (int i = 0; i < dictionaries.Count(); i++)
            {
                AccountSummaryRptModel model = new AccountSummaryRptModel();


                foreach (var item in dictionaries[i])
                {
                    switch (item.Key.ToString())
                    {
                        //收入统计
                        case "ff_qrz_count":
                            // Income groups: each kind has a count key and an amount key, and both
                            // feed In_Count and In_Total below.
                            model.FF_QRZ_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ff_qrz":
                            model.FF_QRZ = Convert.ToDecimal(item.Value);
                            break;
                        case "ff_zd_count":
                            model.FF_ZD_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ff_zd":
                            model.FF_ZD = Convert.ToDecimal(item.Value);
                            break;
                        case "ff_brz_count":
                            model.FF_BRZ_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ff_brz":
                            model.FF_BRZ = Convert.ToDecimal(item.Value);
                            break;
                        case "ff_ffzk_count":
                            model.FF_FFZK_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ff_ffzk":
                            model.FF_FFZK = Convert.ToDecimal(item.Value);
                            break;
                        case "ff_jcf_count":
                            model.FF_JCF_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ff_jcf":
                            model.FF_JCF = Convert.ToDecimal(item.Value);
                            break;
                        //消费统计
                        case "xf_minibar_count":
                            // The consumption counts and amounts are added to income together with
                            // the five ff_ groups.
                            model.XF_Minibar_Count = Convert.ToInt32(item.Value);
                            break;
                        case "xf_minibar":
                            model.XF_Minibar = Convert.ToDecimal(item.Value);
                            break;
                        case "xf_other_count":
                            model.XF_Other_Count = Convert.ToInt32(item.Value);
                            break;
                        case "xf_other":
                            model.XF_Other = Convert.ToDecimal(item.Value);
                            break;
                        //支付统计
                        case "cash_count":
                            // Payment channels: ten count/amount pairs, all summed into Pay_Count
                            // and Pay_Total.
                            model.Cash_Count = Convert.ToInt32(item.Value);
                            break;
                        case "cash":
                            model.Cash = Convert.ToDecimal(item.Value);
                            break;
                        case "bank_count":
                            model.Bank_Count = Convert.ToInt32(item.Value);
                            break;
                        case "bank":
                            model.Bank = Convert.ToDecimal(item.Value);
                            break;
                        case "card_count":
                            model.Card_Count = Convert.ToInt32(item.Value);
                            break;
                        case "card":
                            model.Card = Convert.ToDecimal(item.Value);
                            break;
                        case "gua_count":
                            model.Gua_Count = Convert.ToInt32(item.Value);
                            break;
                        case "gua":
                            model.Gua = Convert.ToDecimal(item.Value);
                            break;
                        case "ali_pay_count":
                            model.AliPay_Count = Convert.ToInt32(item.Value);
                            break;
                        case "ali_pay":
                            model.AliPay = Convert.ToDecimal(item.Value);
                            break;
                        case "wxin_pay_count":
                            model.WXinPay_Count = Convert.ToInt32(item.Value);
                            break;
                        case "wxin_pay":
                            model.WXinPay = Convert.ToDecimal(item.Value);
                            break;
                        case "free_count":
                            model.Free_Count = Convert.ToInt32(item.Value);
                            break;
                        case "free":
                            model.Free = Convert.ToDecimal(item.Value);
                            break;
                        case "cheque_count":
                            model.Cheque_Count = Convert.ToInt32(item.Value);
                            break;
                        case "cheque":
                            model.Cheque = Convert.ToDecimal(item.Value);
                            break;
                        case "credit_in_count":
                            model.CreditIn_Count = Convert.ToInt32(item.Value);
                            break;
                        case "credit_in":
                            model.CreditIn = Convert.ToDecimal(item.Value);
                            break;
                        case "other_count":
                            model.Other_Count = Convert.ToInt32(item.Value);
                            break;
                        case "other":
                            model.Other = Convert.ToDecimal(item.Value);
                            break;
                    }
                }
                // Every row carries the range that load_data read just before the conversion.
                model.BeginTime = beginDate ?? DateTime.MinValue;
                model.EndTime = endDate ?? DateTime.MaxValue;
                // Seven income counts: the five ff_ groups plus two xf_ groups. Example:
                // FF_QRZ_Count 3, FF_ZD_Count 1, XF_Minibar_Count 2 and the rest 0 give 6.
                model.In_Count = model.FF_QRZ_Count + model.FF_ZD_Count + model.FF_BRZ_Count + model.FF_FFZK_Count + model.FF_JCF_Count + model.XF_Minibar_Count + model.XF_Other_Count;
                // The same seven groups as amounts. Example: FF_QRZ 300, FF_ZD 150, XF_Minibar 20
                // and the rest 0 give 470.
                model.In_Total = model.FF_QRZ + model.FF_ZD + model.FF_BRZ + model.FF_FFZK + model.FF_JCF + model.XF_Minibar + model.XF_Other;
                // All ten payment counts, including free, cheque and credit-in.
                model.Pay_Count = model.Cash_Count + model.Bank_Count + model.Card_Count + model.Gua_Count + model.AliPay_Count + model.WXinPay_Count + model.CreditIn_Count + model.Free_Count + model.Cheque_Count + model.Other_Count;
                // All ten payment amounts, added as given; no refund key is read in this
                // conversion. Example: Cash 200, Bank 250, WXinPay 20 and the rest 0 give 470.
                model.Pay_Total = model.Cash + model.Bank + model.Card + model.Gua + model.AliPay + model.WXinPay + model.CreditIn + model.Free + model.Cheque + model.Other;
                DetailAccountsCollection.Add(model);
            }
            return DetailAccountsCollection;
        }

        #endregion

        /// <summary>
        /// Reloads the shared document. The range is not passed here; load_data picks it up from
        /// the controls.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Report();
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only an OK result exports; cancelling the dialog does nothing.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "*.xls|.xls";
                saveFileDialog.FileName = "结账汇总表";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Xls format, written to a single sheet.
                    var ExcelRenderingExtension = new ExcelRenderingExtensionSettings { FileFormat = FileFormat.Xls, MultiSheet = false };
                    var PdfRenderingExtension = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // Takes the folder and the file name without extension from the chosen path;
                    // the provider creates the output file from these.
                    var fsp = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(saveFileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(saveFileDialog.FileName).Name));
                    // Renders the same document the viewer shows, through the Excel extension.
                    document.Render(PdfRenderingExtension, fsp, ExcelRenderingExtension.GetSettings());

                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any failure shows one generic message, and the exception is discarded.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }
}
