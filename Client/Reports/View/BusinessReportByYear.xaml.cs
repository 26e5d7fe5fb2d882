/*
 * Shows a yearly business report for the configured report hotel, with a year picker and Excel
 * export. The constructor loads the report definition, wraps it in a page document and subscribes
 * to its data-source event. It then fills the year list and loads the report. When the viewer runs
 * the report, OnLocateDataSource first reads the chosen year into selectYear. It then answers
 * DataSet1 with the year's summed business records and DataSet2 with a single row giving the first
 * and last business times found within that year. Export renders the same document to Excel.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Html.Page;
using GrapeCity.ActiveReports.Export.Html.Section;
using GrapeCity.ActiveReports.Export.Pdf.Page;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Rendering.IO;
using Model.RoomModels;
using Model.RoomService;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Model.ServiceConnect;
using Model.HotelService;
using System.Windows;
using Model.HotelModels;

namespace Reports.View
{
    /// <summary>
    /// BusinessReportByYear.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessReportByYear : UserControl
    {
        /// <summary>
        /// Report definitions are read from the Reports\AR folder under the application base
        /// directory, so the .rdlx file has to be deployed there.
        /// </summary>
        string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
        private GrapeCity.ActiveReports.Document.PageDocument document;
        private GrapeCity.ActiveReports.PageReport report;
        private string hotelName = string.Empty;

        /// <summary>
        /// Year shared by both data-set loaders: it starts as the current year and is overwritten
        /// from the combo box text each time the report asks for data.
        /// </summary>
        private string selectYear = DateTime.Now.Year.ToString();

        public BusinessReportByYear()
        {
            InitializeComponent();
            // The document is subscribed before any load so that every data set the report
            // requests is supplied by OnLocateDataSource instead of the connection stored in the
            // .rdlx.
            report = new GrapeCity.ActiveReports.PageReport(new FileInfo(CurrentFileLocation + "BusinessReportByYearRpt.rdlx"));
            document = new GrapeCity.ActiveReports.Document.PageDocument(report);
            document.LocateDataSource +=new LocateDataSourceEventHandler(this.OnLocateDataSource);

            // First throws InvalidOperationException when no hotel matches the report hotel code,
            // so construction fails in that case.
            hotelName = HotelConnect.SearchHHotel(new THHotel { _hotel_code = Common.CommonEnums.ReportHotelCode }).First()._name;

            Init();
        }
        #region 界面初始化事件
        public void Init()
        {
            this.ComBoxByYear.Items.Clear();
            ObservableCollection<string> result = HotelConnect.SelectAllYear();
            foreach (var item in result)
            {
                ComboBoxItem newItem = new ComboBoxItem() { Text = item.ToString() };
                ComBoxByYear.Items.Add(newItem);
            }
            // If the service returns no years, the current year is offered so the report always
            // has a year to query.
            if (ComBoxByYear.Items.Count <= 0)
            {
                ComBoxByYear.Items.Insert(0, new ComboBoxItem() { Text = DateTime.Now.Year.ToString(), Value = 0 });
            }

            // The last item becomes the default selection, and the report is loaded straight away
            // with it.
            ComBoxByYear.SelectedIndex = ComBoxByYear.Items.Count - 1;

            Load_Reprot();
        }
        #endregion
        #region 事件

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Reprot();
        }
        /// <summary>
        /// The combo box shows each item through ToString, so Text is what appears and what
        /// OnLocateDataSource later reads back as the year; Value is not read in this class.
        /// </summary>
        public class ComboBoxItem
        {
            public string Text { set; get; }
            public object Value { set; get; }

            public override string ToString()
            {
                return Text;
            }
        }


        /// <summary>
        /// 加载报表
        /// </summary>
        private void Load_Reprot()
        {
            // Parameter 0 receives the hotel name; loading the document makes the viewer run the
            // report, which raises LocateDataSource for each data set.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(this.hotelName);
            this.ReportViewer.LoadDocument(document);
        }

        /// <summary>
        /// 报表绑定数据源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // The combo box is read through the dispatcher because the report engine may call this
            // handler away from the UI thread; blank text keeps the previous year.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!string.IsNullOrWhiteSpace(this.ComBoxByYear.Text))
                {
                    this.selectYear = this.ComBoxByYear.Text;
                }
            }));
            // Only DataSet1 and DataSet2 of DataSource1 are answered; any other name leaves
            // args.Data unset.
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
            // The year text followed by -01-01 parses to the first of January, which the service
            // takes as the year to sum; year text that is not a number makes Parse throw.
            DateTime selectDate = DateTime.Parse(selectYear + "-" + "01" + "-" + "01");
            List<THBusiness> LTHBusinessResult = HotelConnect.QuerySumBusinessForYear(new THBusiness()
            {
                _hotel_code = Common.CommonEnums.ReportHotelCode,
                _business_date = selectDate
            });
           
            return LTHBusinessResult;
        }
        /// <summary>
        /// 获取营业日期
        /// </summary>
        /// <returns></returns>
        private object GetDateData()
        {
            DateTime selectDate = DateTime.Parse(selectYear + "-" + "01" + "-" + "01");
            // The calendar bounds are only a search window; the dates shown come from the recorded
            // business days inside it.
            DateTime selectDateEnd = DateTime.Parse(selectYear + "-" + "12" + "-" + "31");

            List<DateTime> readlyYearBeginAndDate = GetBeginAndEndBusinessDate(selectDate, selectDateEnd);
            List<ReportDateModel> reportList = new List<ReportDateModel>();
            ReportDateModel reportParaModel = new ReportDateModel();
            reportParaModel.StartTime = readlyYearBeginAndDate[0];
            reportParaModel.EndTime = readlyYearBeginAndDate[1];
            reportList.Add(reportParaModel);
            return reportList;

        }
        /// <summary>
        /// 获取选择年度是否存在的营业日期
        /// </summary>
        /// <param name="startDate">选择年度一号</param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private List<DateTime> GetBeginAndEndBusinessDate(DateTime startDate, DateTime endDate)
        {
            List<DateTime> result = new List<DateTime>();
     
            //根据开始时间和结束时间查询是否存在营业日期
            List<HBusinessReports> existList = HotelConnect.SearchHBusiness(new THBusiness
            {
                _business_start_datetime = startDate.Date,
                _business_end_datetime = endDate.Date,
                _hotel_code = Common.CommonEnums.ReportHotelCode,
            }).OrderByDescending(cc => cc.TuBusiness._business_date).ToList();
            // The list is sorted newest first, so Last is the earliest business day in the year
            // and First the latest; the range runs from the start of the earliest to the end of
            // the latest.
            if (existList.Count > 0)
            {
                result.Add(existList.Last().TuBusiness._business_start_datetime.Value);
                result.Add(existList.First().TuBusiness._business_end_datetime.Value);
            }
            else
            {
                // With no business day in the chosen year, yesterday's business record supplies
                // the range instead.
                var resultList = HotelConnect.SearchHBusiness(new THBusiness
                {
                    _business_date = DateTime.Now.AddDays(-1).Date,
                    _hotel_code = Common.CommonEnums.ReportHotelCode,
                });
                if (resultList.Count > 0)
                {
                    result.Add(resultList.First().TuBusiness._business_start_datetime.Value);
                    result.Add(resultList.First().TuBusiness._business_end_datetime.Value);
                }
                else
                {
                    // Last fallback: both ends are the current time, so the returned list always
                    // holds exactly two dates.
                    result.Add(DateTime.Now);
                    result.Add(DateTime.Now);
                }
            }
            return result;
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
                fileDialog.Filter = "*.xls|.xls";
                fileDialog.FileName = "营业年报";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var excelSettings = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings();
                    excelSettings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Excel2003;
                    excelSettings.MultiSheet = false;

                    var excelExtension = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // The chosen path is split into its folder and its name without extension, and
                    // the file stream provider writes the rendered output there.
                    var fileStreamProvider = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(fileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(fileDialog.FileName).Name));
                    // The same document the viewer shows is rendered as a single-sheet Excel 2003
                    // workbook; any exception during the dialog or rendering ends in the generic
                    // error box.
                    this.document.Render(excelExtension, fileStreamProvider, excelSettings.GetSettings());
                    MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {

                MessageBox.Show("导出文件错误请检查相关设置！");
            }
            

        }
       
        #endregion
    }
}
