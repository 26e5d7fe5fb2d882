/*
 * Shows a daily business report for one date from BusinessReportByLinkDayRpt.rdlx, with the date
 * defaulting to yesterday, and opens drill-down child reports from its hyperlinks. The document's
 * LocateDataSource callback reads the date from the SelectDates picker on the UI thread and feeds
 * either the main rows or a one-row date header. Clicking a hyperlink parses its key=value pairs
 * and loads the named child .rdlx. It then copies matching parameters, fills one of three row
 * lists with a query per comma-separated business type, and opens the child in a modal window only
 * when rows were found. childrenRptName and the three lists are fields shared with getDataSource,
 * which gives the child report the list matching the current name.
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
    /// Interaction logic for BusinessByLinkDay.xaml
    /// </summary>
    public partial class BusinessByLinkDay : UserControl
    {
        /// <summary>
        /// Pairs display text with a value; because ToString returns Text, a list control that
        /// shows the object displays that text.
        /// </summary>
        public class ComboBoxItem
        {
            public string Text { get; set; }
            public Object Value { get; set; }
            public override string ToString()
            {
                return Text;
            }
        }

        //动态读取rdlx文档
        private string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
        /// <summary>
        /// Built once in the constructor around report, with OnLocateDataSource subscribed, so
        /// every later load reuses the same document and callback.
        /// </summary>
        private PageDocument document;
        private PageReport report;

        /// <summary>
        /// Written by OnLocateDataSource, then read by load_data and GetDateData in the same pass,
        /// which keeps rows and header on one date.
        /// </summary>
        private DateTime selectedDateValue = DateTime.Now;

        private string hotelName = string.Empty;
        private string childrenRptName = string.Empty;

        /// <summary>
        /// These three lists are filled by ReportViewer_HyperLink and handed out by getDataSource,
        /// so they must stay filled until the child window closes.
        /// </summary>
        private List<Model.HotelModels.Accounts> result = new List<Model.HotelModels.Accounts>();
        private List<CustomerManagement.Bussiness.AClearingModel> unitResult = new List<CustomerManagement.Bussiness.AClearingModel>();
        private List<Model.HotelService.CommChildReport> yskResult = new List<Model.HotelService.CommChildReport>();
        public BusinessByLinkDay()
        {
            InitializeComponent();

            // Yesterday is preselected so the first render shows the previous business day.
            SelectDates.SelectedDate = System.DateTime.Now.AddDays(-1);

            // The report file is resolved under Reports\AR\ beneath the application's base
            // directory, not the working directory.
            report = new PageReport(new System.IO.FileInfo(CurrentFileLocation + "BusinessReportByLinkDayRpt.rdlx"));

            document = new GrapeCity.ActiveReports.Document.PageDocument(report);
            document.LocateDataSource += OnLocateDataSource;

            hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(
                new Model.HotelService.THHotel
                {
                    _hotel_code = Common.CommonEnums.ReportHotelCode
                }).First()._name;

            // Init runs only after the hotel name is set, because Load_Reprot writes that name
            // into the report parameter.
            Init();

        }

        #region 页面初始化

        /// <summary>
        /// 页面初始化
        /// </summary>
        public void Init()
        {
            //重新加载
            Load_Reprot();
        }
        #endregion

        #region 查询

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Reprot();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private void Load_Reprot()
        {
            // Every call, including each query click, adds the hotel name to the default values of
            // the first report parameter.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(hotelName);

            //重新加载
            ReportViewer.LoadDocument(document);
        }

        #endregion

        /// <summary>
        /// 报表数据源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Reset to the current time first, so an empty picker yields now instead of an older
            // selection.
            selectedDateValue = DateTime.Now;

            // Dispatcher.Invoke runs the lambda synchronously on the thread that owns the picker,
            // so selectedDateValue is set before the data sets below are built.
            this.Dispatcher.Invoke(new Action(() =>
                {
                    if (SelectDates.SelectedDate != null)
                    {
                        selectedDateValue = SelectDates.SelectedDate.Value;
                    }
                }));

            // Requests for any other source or data set leave args.Data unset.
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
        /// 加载数据1
        /// </summary>
        /// <returns></returns>
        private object load_data()
        {            
            DateTime selectDate = selectedDateValue;

           // A single query by business date returns the rows for the main table.
           var result = Model.ServiceConnect.HotelConnect.QueryBusinessForAllHotel(new Model.HotelService.THBusiness
            {
                _business_date = selectDate
            });

            return result;
        }

        private object GetDateData()
        {

            List<ReportDateModel> result = new List<ReportDateModel>();

            ReportDateModel rm = new ReportDateModel();

            // Only StartTime is set, so the header row carries just the selected date.
            rm.StartTime = selectedDateValue;
          
            result.Add(rm);

            return result;
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                // With this filter, the dialog offers only .xls files.
                sfd.Filter = "*.xls|.xls";

                sfd.FileName = "营业日报";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ExcelRenderingExtensionSettings FileType1 = new ExcelRenderingExtensionSettings();
                    FileType1.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                    FileType1.MultiSheet = false;

                    ExcelRenderingExtension export = new ExcelRenderingExtension();
                    // The chosen path is split into its folder and its file name without
                    // extension, so a name such as 营业日报.xls is written into the chosen folder
                    // under the stem 营业日报.
                    FileStreamProvider sp = new FileStreamProvider(new System.IO.DirectoryInfo(sfd.FileName).Parent,
                    System.IO.Path.GetFileNameWithoutExtension(new System.IO.DirectoryInfo(sfd.FileName).Name));

                    // The currently loaded document is rendered to a single-sheet XLS with the
                    // settings above.
                    document.Render(export, sp, FileType1.GetSettings());

                    MessageBox.Show("文件已经成功导出！");

                }
            }
            catch (Exception)
            {
                // Every exception during the dialog or the render ends here with one generic
                // message.
                MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }

        private void ReportViewer_HyperLink(object sender, HyperLinkEventArgs e)
        {
            string lnks = e.HyperLink.ToString();
            // An empty link does nothing.
            if (string.IsNullOrEmpty(lnks))
                return;

            //解析左右参数并存储在字典中
            Dictionary<object, object> dicParameters = HyperLinkToDictionary(lnks);
            //获取子报表名称
            childrenRptName = dicParameters["ChildrenReportName"].ToString();

            //加载子报表
            string subRptPath = CurrentFileLocation + childrenRptName + ".rdlx";
            PageReport subRpt = new PageReport(new System.IO.FileInfo(subRptPath));
            PageDocument subRptDocument = new GrapeCity.ActiveReports.Document.PageDocument(subRpt);
            // getDataSource reads childrenRptName, so the name set above selects which list this
            // child report receives.
            subRptDocument.LocateDataSource += getDataSource;


            // Only parameters whose names match a link key get a value, and the rest keep what the
            // .rdlx defines.
            for (int s = 0; s < subRpt.Report.ReportParameters.Count; s++)
            {
                //获取左参数名称
                string p_Name = subRpt.Report.ReportParameters[s].Name;
                if (dicParameters.ContainsKey(p_Name))
                {
                    subRpt.Report.ReportParameters[s].DefaultValue.Values.Add(dicParameters[p_Name].ToString());
                }
            }

            e.Handled = true;

            //获取列表数据（无数据不显示）
            result.Clear();
            unitResult.Clear();
            yskResult.Clear();

            if ("BusinessChildrenRpt".Equals(childrenRptName))
            {
                string businessTypes = dicParameters["Business_Type"].ToString();

                // Business_Type may hold several types separated by commas, for example "A,B",
                // which runs two queries and appends both sets of rows into result.
                foreach (string businessType in businessTypes.Split(','))
                {
                    result.AddRange(Model.ServiceConnect.HotelConnect.QueryHAccountsPage(
                                new Model.HotelService.THAccounts
                                {
                                    _business_type = businessType,
                                    _consume_time = Convert.ToDateTime(dicParameters["StartTime"].ToString()),
                                    _consume_time2 = Convert.ToDateTime(dicParameters["EndTime"].ToString()),
                                    _hotel_code = dicParameters["HotelCode"].ToString(),
                                }, null).List.ToList());
                }

            }
            else if ("BusinessUnitChildrenRpt".Equals(childrenRptName))
            {

                // One dictionary is reused for every type, and only its BusinessType entry is
                // replaced on each pass of the loop.
                Dictionary<object, object> ud = new Dictionary<object, object>();
                ud.Add("HotelCode", dicParameters["HotelCode"].ToString());
                ud.Add("StartCreateTime", Convert.ToDateTime(dicParameters["StartTime"].ToString()));
                ud.Add("EndCreateTime", Convert.ToDateTime(dicParameters["EndTime"].ToString()));
                ud.Add("BusinessType", string.Empty);

                string businessTypes = dicParameters["Business_Type"].ToString();

                foreach (string businessType in businessTypes.Split(','))
                {
                    ud["BusinessType"] = businessType;

                    unitResult.AddRange(
                              Model.ServiceConnect.HotelConnect.QueryHUnitAccountPage(ud, null).List.ToList()
                    );
                }
            }
            else if ("BusinessUnitYSKChildrenRpt".Equals(childrenRptName))
            {
                // Same shape as the unit branch, but rows come from SelectTHUnitAndMediYSKAcc,
                // which returns a list directly instead of a page.
                Dictionary<object, object> ukd = new Dictionary<object, object>();

                ukd.Add("HotelCode", dicParameters["HotelCode"].ToString());
                ukd.Add("BusinessType", string.Empty);

                ukd.Add("StartCreateTime", Convert.ToDateTime(dicParameters["StartTime"].ToString()));
                ukd.Add("EndCreateTime", Convert.ToDateTime(dicParameters["EndTime"].ToString()));

                string businessTypes = dicParameters["Business_Type"].ToString();

                foreach (string businessType in businessTypes.Split(','))
                {
                    ukd["BusinessType"] = businessType;

                    yskResult.AddRange(
                              Model.ServiceConnect.HotelConnect.SelectTHUnitAndMediYSKAcc(ukd)
                    );
                }
            }

            // Only one list can be filled for a given child name, so this check amounts to asking
            // whether that report's query returned rows.
            if (result.Count > 0 || unitResult.Count > 0 || yskResult.Count > 0)
            {
                //创建子报表窗口
                ChildrenRpt child = new ChildrenRpt(subRptDocument);

                child.Children_ReportViewer.LoadDocument(subRptDocument);
                //子窗口设置父窗口(防止点击空白处，父窗口消失)
                child.Owner = Application.Current.MainWindow;

                // ShowDialog blocks until the child closes, so the shared lists are not cleared by
                // another link while the child is shown.
                child.ShowDialog();
            }
            else
            {
                Common.Event.EventHandlerArgs noDataMessage = new Common.Event.EventHandlerArgs();
                noDataMessage.Message = "无数据查看！";

                Common.Event.CustomShowMessage.ShowMessage(null, noDataMessage);
            }
        }

        /// <summary>
        /// 子报表的回调事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void getDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // An unrecognised child name leaves args.Data unset.
            if ("BusinessChildrenRpt".Equals(childrenRptName))
            {
                args.Data = result;
            }
            else if ("BusinessUnitChildrenRpt".Equals(childrenRptName))
            {
                args.Data = unitResult;
            }
            else if ("BusinessUnitYSKChildrenRpt".Equals(childrenRptName))
            {
                args.Data = yskResult;
            }
        }

        /// <summary>
        /// 根据超链接解析字典
        /// </summary>
        /// <param name="hyperLink"></param>
        /// <returns></returns>
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            // The link is split on '&' and then on '=', so "a=1&b=2" gives {a:"1", b:"2"}. A pair
            // with no '=' throws IndexOutOfRangeException and a repeated key throws
            // ArgumentException from Add. A value that itself contains '=' keeps only the part
            // before that second '='.
            Dictionary<object, object> dic = new Dictionary<object, object>();
            //根据&符号将超链接分割成对象数组
            string[] parameterLinks = hyperLink.Split('&');
            foreach (string parameterLink in parameterLinks)
            {
                //对象数组分割成key与value值
                string[] keyValueArr = parameterLink.Split('=');
                //添加成字典
                dic.Add(keyValueArr[0], keyValueArr[1]);
            }
            return dic;
        }


    }
}
