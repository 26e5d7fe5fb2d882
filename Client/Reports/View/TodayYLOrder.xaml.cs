/*
 * Shows an order list from UserConnect.SelectTodayYLOrder for the logged-in user's hotel, with no
 * date parameters. Its header data set carries only the hotel name. Clicking a report hyperlink
 * parses "key=value&key=value" text, stores the "No" value in a field and loads the named child
 * .rdlx from Reports\AR. It then opens that report in a modal ChildrenRpt. The child document's
 * data request runs SearchReportDataDetails, which reads No, so No must be set before the document
 * is shown.
 */
using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Reports.ReportCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TUOrder = Model.UserService.TUOrder;

namespace Reports.View
{
    public partial class TodayYLOrder : UserControl
    {
        private CommReport crp = new CommReport();
        //报表数据库列字符串
        private string hotelName = string.Empty;                                     //账户名字符串
        //报表内联的打印编号
        private string No = "";

        public TodayYLOrder()
        {
            InitializeComponent();
            crp.OnLoadData += crp_OnLoadData;
            // The hotel name is taken from CommonEnums.ReportHotelCode, while load_data queries by
            // the logged-in user's hotel code.
            hotelName = HotelConnect.SearchHHotel(new THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()
                                     ._name;
            crp.DisplayReport(ReportViewer, "TodayYLOrder.rdlx", hotelName);
        }
        /// <summary>
        /// 给ReportViewer控件加载数据
        /// </summary>
        /// <param name="rds">ReportDataSet的实体类</param>
        /// <returns></returns>
        object crp_OnLoadData(ReportDataSet rds)
        {
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            // Data set names other than DataSet1 and DataSet2 get null.
            return null;
        }
        object load_data()
        {
            Model.UserService.TodayYLOrder[] Daylist = UserConnect.SelectTodayYLOrder(
                                           new TUOrder
                                               {
                                                   _hotelcode =
                                                       User.GetUser()._hotel_code
                                               });
           
            return Daylist;
        }
        //绑定需要的打印相关的信息
        object GetDateData()
        {
            List<ReportDateModel> dateModelList = new List<ReportDateModel>();
            ReportDateModel dateModel = new ReportDateModel();
            // Unlike the dated reports, no StartTime or EndTime is set here.
            dateModel.HotelName = hotelName;
            dateModelList.Add(dateModel);
            return dateModelList;
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "TodayYLOrder.rdlx", hotelName);
        }
        //报表导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("今日预离订单明细表");
        }
   
        /// <summary>
        /// 报表内联操作
        /// </summary>
        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {
            string HyperLinkStr = e.HyperLink.ToString(); //获得当前点击报表内联的参数字符串
           
            Dictionary<object, object> keyValues = HyperLinkToDictionary(HyperLinkStr); //参数字符串转字典

            // Throws KeyNotFoundException if the link has no "No" key. The value is kept in a
            // field for the child query.
            No = keyValues["No"].ToString();//子报表根据编号进行查询

            string childredReportName = keyValues["ChildrenReportName"] + ".rdlx"; //获得子报表的报表名

            // The file path is the application base directory + Reports\AR\ + name + ".rdlx".
            string TempPath = AppDomain.CurrentDomain.BaseDirectory + @"Reports\AR\"; //报表文件目录

            //设定报表
            PageReport report = new PageReport(new System.IO.FileInfo(TempPath + childredReportName));
            PageDocument document = new PageDocument(report);
            // Every data source request from the child document is answered with the same detail
            // list.
            document.LocateDataSource += OnLocateDataSourceDetails;
            
            // Marks the click handled so the viewer does not also act on the link.
            e.Handled = true;

            ChildrenRpt childrenRpt = new ChildrenRpt();
            childrenRpt.Children_ReportViewer.LoadDocument(document);
            childrenRpt.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the child window closes.
            childrenRpt.ShowDialog();
        }
        /// <summary>
        /// 子报表
        /// 操作：子报表数据赋值
        /// </summary>
        private void OnLocateDataSourceDetails(object sender, GrapeCity.ActiveReports.LocateDataSourceEventArgs args)
        {
            args.Data = SearchReportDataDetails();
        }
        /// <summary>
        /// 子报表查询综合服务单编号
        /// </summary>
        /// <returns></returns>
        public List<CommChildReport> SearchReportDataDetails()
        {
            // Queries with the No saved by the most recent hyperlink click.
            CommChildReport[] Daylist = HotelConnect.SelectTodayYLChildOrder(new THAccounts() { _no = No });

            return Daylist.ToList();
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        /// <param name="TYPEMONEY">主菜单字段：菜单</param>
        /// <returns></returns>
        private string GetBusinessType(string TYPEMONEY)
        {
            // The match is case-sensitive. Only exactly "FF" gives the room-charge prefix; any
            // other value, null included, gives the other-consumption prefix.
            if (TYPEMONEY == "FF")
            {
                return "YW-SR-FF-"; //房费
            }
            else
            {
                return "YW-SR-XF-"; //其他消费
            }
        }
        /// <summary>
        /// 订单转化为字典
        /// </summary>
        /// <param name="hyperLink"> xxxx="yyyy"&yyyy="xxx"</param>
        /// <returns></returns>
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            Dictionary<object, object> keyValues = new Dictionary<object, object>();

            // Example: "No=12&ChildrenReportName=Detail" gives {No: "12", ChildrenReportName:
            // "Detail"}. Values are kept as written, quotes included.
            string[] strArray = hyperLink.Split('&');

            foreach (string str in strArray)
            {
                string[] s = str.Split('=');
                // A part without '=' throws IndexOutOfRangeException, and a repeated key throws
                // ArgumentException. Text after a second '=' in a part is dropped.
                keyValues.Add(s[0], s[1]);
            }
            return keyValues;
        }
    }
}
