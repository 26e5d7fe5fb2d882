/*
 * Shows check-ins broken down by sales channel for a date range, with drill-down into detail
 * reports and Excel export. The picker and channel handlers update the para filter object, which
 * the main query uses. The viewer pulls data through OnLocateDataSource, and both data loaders
 * first copy the picker values into beginDate and endDate. Those copied dates size the room-night
 * total and bound the drill-down query. A hyperlink click parses its query-style string, stores
 * the channel and type, and opens a child report in a modal window whose data comes from
 * SearchReportDataDetails.
 */
using System;
using System.IO;
using System.Windows.Controls;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Html.Page;
using GrapeCity.ActiveReports.Export.Html.Section;
using GrapeCity.ActiveReports.Export.Pdf.Page;
using GrapeCity.ActiveReports.Export.Pdf.Section;
using GrapeCity.ActiveReports.Rendering.IO;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using Model.ServiceConnect;
using System.Windows;
using System.Linq;
using GrapeCity.ActiveReports.Viewer.Win;
using Model.UserModels;

namespace Reports.View
{
    /// <summary>
    /// CheckinAnalysisByChannel.xaml 的交互逻辑
    /// </summary>
    public partial class CheckinAnalysisByChannel : UserControl
    {
        string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
        private GrapeCity.ActiveReports.Document.PageDocument document;
        private GrapeCity.ActiveReports.PageReport report;
        private string hotelName = string.Empty;
         /// <summary>
         /// Copies of the picker values, refreshed by load_data and GetDateData on each report run
         /// and reused later by the drill-down query.
         /// </summary>
         private DateTime? beginDate=DateTime.Now.Date;
        private DateTime? endDate=DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        /// <summary>
        /// Filter sent to the main query: it defaults to yesterday from midnight through 23:59:59
        /// and is changed only by the date and channel handlers.
        /// </summary>
        THAccounts para = new THAccounts { _hotel_code = Common.CommonEnums.ReportHotelCode, _consume_time = DateTime.Now.Date.AddDays(-1), _consume_time2 = DateTime.Now.Date.AddSeconds(-1) };
        private int roomcount;
        public CheckinAnalysisByChannel()
        {
            InitializeComponent();
            InitializeComponent();
            this.BeginDate.SelectedValue = para._consume_time;
            this.EndDate.SelectedValue = para._consume_time2;
            // Item 0 stands for all channels and clears the channel filter; every other item's
            // text is sent as the channel name.
            channel.Items.Insert(0, new ComboBoxItem() { Text = "全部", Value = 0 });
            channel.Items.Insert(1, new ComboBoxItem() { Text = MarkType.门市散客.ToString(), Value = 1 });
            channel.Items.Insert(2, new ComboBoxItem() { Text = MarkType.协议散客.ToString(), Value = 2 });
            channel.Items.Insert(3, new ComboBoxItem() { Text = MarkType.网络散客.ToString(), Value = 3 });
            channel.Items.Insert(4, new ComboBoxItem() { Text = MarkType.代理公司.ToString(), Value = 4 });
            channel.Items.Insert(5, new ComboBoxItem() { Text = MarkType.网络公司.ToString(), Value = 5 });
            channel.Items.Insert(6, new ComboBoxItem() { Text = MarkType.门市公司.ToString(), Value = 6 });
            channel.Items.Insert(7, new ComboBoxItem() { Text = MarkType.携程旅游网.ToString(), Value = 7 });
            channel.Items.Insert(8, new ComboBoxItem() { Text = MarkType.会员协议团队.ToString(), Value = 8 });
            channel.Items.Insert(9, new ComboBoxItem() { Text = MarkType.会员协议散客.ToString(), Value = 9 });
            channel.Items.Insert(9, new ComboBoxItem() { Text = MarkType.会员协议公司.ToString(), Value = 10 });
            channel.SelectedIndex = 0;
            report = new GrapeCity.ActiveReports.PageReport(new FileInfo(CurrentFileLocation + "CheckinAnlysisByChannel.rdlx"));
            document = new GrapeCity.ActiveReports.Document.PageDocument(report);
            // Subscribing before the first load routes every data-set request of this report to
            // OnLocateDataSource.
            document.LocateDataSource += new LocateDataSourceEventHandler(this.OnLocateDataSource);
            hotelName = HotelConnect.SearchHHotel(new THHotel { _hotel_code = Common.CommonEnums.ReportHotelCode }).First()._name;
            Load_Reprot();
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
        /// <summary>
        /// 获取选择的营业日期
        /// </summary>
        /// <returns></returns>
        private object GetDateData()
        {
            // The pickers are read through the dispatcher because the report may request data off
            // the UI thread; an empty picker leaves its end of the range open.
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.beginDate = this.BeginDate.SelectedValue;
                this.endDate = this.EndDate.SelectedValue;
            }));

            List<ReportDateModel> reportList = new List<ReportDateModel>();
            ReportDateModel reportParaModel = new ReportDateModel();
            reportParaModel.StartTime = this.beginDate ?? DateTime.MinValue;
            reportParaModel.EndTime = this.endDate ?? DateTime.MaxValue;
            reportList.Add(reportParaModel);
            return reportList;
        }
        /// <summary>
        /// 加载数据源
        /// </summary>
        /// <returns></returns>
        private object load_data()
        {
            int roomnum =0;
            this.Dispatcher.Invoke(new Action(() =>
            {
                this.beginDate = this.BeginDate.SelectedValue;
                this.endDate = this.EndDate.SelectedValue;
            }));
            // The main query is filtered by para, while the picker values read just above are used
            // only for the room-night calculation below.
            CheckinChannelResult[] CheckinChannelResultArray = HotelConnect.SelectCheckinAnalysisByChannel(para);//获取数据
            //第一行数据为房日为0的行，房日从 throom查询
            if (CheckinChannelResultArray.Count() > 0 && CheckinChannelResultArray.First().RoomCount == 0)
            {
                int roomCountTemp = RoomConnect.SearchRRoom(new TRRoom { _hotel_code = Common.CommonEnums.ReportHotelCode, _publish = 1 }).Count();
                // Published rooms are multiplied by the whole days spanned, plus one. With 40
                // rooms and the default pickers, the range runs from yesterday 00:00 to 23:59:59,
                // so Days is 0. That gives 40 × 1 = 40, and three full days would give 120.
                // endDate and beginDate must both have values here.
                roomnum = roomCountTemp * ((endDate.Value - beginDate.Value).Days + 1);
                CheckinChannelResultArray.ToList().ForEach(a => { a.RoomCount = roomnum; });
            }
            // Rows with zero nights are left out of the report; the result is a lazily filtered
            // sequence over the list.
            return CheckinChannelResultArray.ToList().Where(x=>x.Nights != 0);
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        private void Load_Reprot()
        {
            // Parameter 0 receives the hotel name; loading the document makes the viewer run the
            // report and request its data sets.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(this.hotelName);
            this.ReportViewer.LoadDocument(document);
        }
        /// <summary>
        /// 报表导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
                fileDialog.Filter = "*.xls|.xls";
                fileDialog.FileName = "入住分析表-按渠道";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var excelSettings = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings();
                    excelSettings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Excel2003;
                    excelSettings.MultiSheet = false;

                    var excelExtension = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // The chosen path is split into its folder and its name without extension for
                    // the file stream provider, and the document is rendered as a single-sheet
                    // Excel 2003 workbook.
                    var fileStreamProvider = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(fileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(fileDialog.FileName).Name));
                    this.document.Render(excelExtension, fileStreamProvider, excelSettings.GetSettings());
                    MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {

                MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
        private void channel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item's text decides the filter; the all-channels text sets it to null,
            // and any other text is used as the channel name.
            string channelText = ((ComboBoxItem)this.channel.SelectedItem).Text;
            if (channelText.Equals("全部"))
            { 
                this.para._channel = null;
            }
            else
            {
                this.para._channel = channelText;
            }
        }
        #region 注册登录跳转
        private string Channel = "";
        private string TYPEMONEY="";
        /// <summary>
        /// The link text must hold Channel, type and ChildrenReportName pairs. Channel and type are
        /// kept in fields for the detail query. The named .rdlx from the same report folder is
        /// opened in a ChildrenRpt window owned by the main window. ShowDialog blocks until that
        /// window closes.
        /// </summary>
        private void ReportViewer_HyperLink(object sender, HyperLinkEventArgs e)
        {
            string hyperLinkStr = e.HyperLink.ToString();

            Dictionary<object, object> dic = HyperLinkToDictionary(hyperLinkStr);

            this.Channel = dic["Channel"].ToString();
            this.TYPEMONEY = dic["type"].ToString();
            string ChildrenReportName = dic["ChildrenReportName"].ToString() + ".rdlx";

            GrapeCity.ActiveReports.PageReport Children_report = new GrapeCity.ActiveReports.PageReport(new FileInfo(CurrentFileLocation + ChildrenReportName));
            GrapeCity.ActiveReports.Document.PageDocument Children_document = new GrapeCity.ActiveReports.Document.PageDocument(Children_report);
            Children_document.LocateDataSource += new LocateDataSourceEventHandler(this.OnLocateDataSourceDetails);
            e.Handled = true;

            ChildrenRpt ChildrenRpt = new ChildrenRpt();

            ChildrenRpt.Children_ReportViewer.LoadDocument(Children_document);
            ChildrenRpt.Owner = Application.Current.MainWindow;
            ChildrenRpt.ShowDialog();
        }
        private void OnLocateDataSourceDetails(object sender, LocateDataSourceEventArgs args)
        {
            args.Data=this.SearchReportDataDetails();
        }
        public List<CommChildReport> SearchReportDataDetails()
        {
        
            // The detail query uses the stored channel and type together with beginDate and
            // endDate as last read from the pickers during a main report run, not the para filter.
            CommChildReport[] result = HotelConnect.SelectChannelDetail(new THAccounts
            {
                _business_type = this.GetBusinessType(this.TYPEMONEY),
                _source = this.Channel,
                _consume_time = this.beginDate,
                _consume_time2 = this.endDate,
                _hotel_code = Common.CommonEnums.ReportHotelCode,

            });
            
            return result.ToList();
        }
        private string GetBusinessType(string TYPEMONEY)
        {
            // Type FF maps to the YW-SR-FF- business type, and every other value, including an
            // empty one, maps to YW-SR-XF-.
            if (TYPEMONEY == "FF")
            {
                return "YW-SR-FF-";
            }
            return "YW-SR-XF-";
        }
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            Dictionary<object, object> dic = new Dictionary<object, object>();
            // Splits text such as Channel=A&type=FF&ChildrenReportName=R into three pairs. A part
            // without an equals sign throws IndexOutOfRangeException, and a repeated key throws
            // from Dictionary.Add.
            string[] paraList = hyperLink.Split('&');
            foreach (string item in paraList)
            {
                string[] paraKV = item.Split('=');
                dic.Add(paraKV[0], paraKV[1]);
            }
            return dic;
        }
        #endregion
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Reprot();
        }

        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            para._consume_time = this.BeginDate.SelectedValue;
        }

        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A value picked at midnight is pushed to 23:59:59 of that day so the whole day is
            // included, any other time is kept, and an empty picker sets the filter end to null.
            para._consume_time2 = this.EndDate.SelectedValue.HasValue && this.EndDate.SelectedValue.Value.TimeOfDay == TimeSpan.Zero ? this.EndDate.SelectedValue.Value.AddDays(1).AddSeconds(-1) : this.EndDate.SelectedValue;
        }

    }
}
