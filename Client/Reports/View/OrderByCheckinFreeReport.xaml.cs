/*
 * Shows a detail report of free-room check-in orders for the configured report hotel, with export
 * and a drill-down into each order's accounts. The constructor and the search button both run
 * init, which sets a default range for empty date pickers, stores the range in PAR, looks up the
 * hotel name and renders the report. While rendering, the viewer asks for DataSet1, the check-in
 * rows, and DataSet2, a single row holding the date range. A hyperlink click stores orderno or a
 * group's ordernos, then opens a modal child report whose data comes from GetchildSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using GrapeCity.ActiveReports.Document;
using Reports.ReportCommon;
using Telerik.Windows.Controls;
using Reports.ReportModels;
using Model.UserModels;

namespace Reports.View
{
    /// <summary>
    /// 免费房入住订单明细表
    /// </summary>
    public partial class OrderByCheckinFreeReport : UserControl
    {
        #region 变量

        /// <summary>
        /// Replaced on every render, and the export button writes whatever this holds at that
        /// moment.
        /// </summary>
        private GrapeCity.ActiveReports.Document.PageDocument document;

        #endregion

        #region 属性

        private string hotelName = string.Empty;

        /// <summary>
        /// Written only by load_data, which reads them from the pickers and passes them straight to
        /// the check-in query.
        /// </summary>
        private DateTime? begintime = null;

        private DateTime? endtime = null;

        /// <summary>
        /// Order number of the last clicked link; used by GetchildSource for its single-order
        /// account query.
        /// </summary>
        string orderno = string.Empty;

        /// <summary>
        /// Filled only for grouped links and reset on every click; a non-empty list takes priority
        /// over orderno in GetchildSource.
        /// </summary>
        List<string> ordernos = new List<string>();

        /// <summary>
        /// Its initial month-to-now range is replaced by the constructor's init call before any
        /// report is drawn.
        /// </summary>
        Model.HotelService.ReportInPutPar PAR = new Model.HotelService.ReportInPutPar() { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), EndTime = DateTime.Now };

        #endregion

        #region 构造函数
        public OrderByCheckinFreeReport()
        {
            InitializeComponent();
            BeginDate.SelectedValue = DateTime.Now.Date;
            // Subtracting one millisecond from tomorrow's midnight makes the range end at
            // 23:59:59.999 today and not at tomorrow's 00:00.
            EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            init();
        }

        #endregion

        #region 报表导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            // Export depends on document having been set by init, which the constructor has
            // already called.
            document.ExprtOut("免费房入住订单明细表");
        }
        #endregion

        #region 查询按钮事件

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            init();
        }

        #endregion

        #region 页面呈现初始化

        private void init()
        {
            // Empty pickers fall back to today's full-day range before their values are copied
            // into PAR.
            if (!BeginDate.SelectedValue.HasValue)
            {
                BeginDate.SelectedValue = DateTime.Now.Date;
            }
            if (!EndDate.SelectedValue.HasValue)
            {
                EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            }

            PAR.StartTime = BeginDate.SelectedValue;
            PAR.EndTime = EndDate.SelectedValue;

            // First() throws if no hotel matches ReportHotelCode, before any report is shown.
            hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(new Model.HotelService.THHotel() { _hotel_code = Common.CommonEnums.ReportHotelCode }).First()._name;

            // The viewer is given the callback below and calls it for each dataset it needs, and
            // the returned document is kept for export.
            document = this.ReportViewer.DisplayReport("OrderByCheckinFreeRpt.rdlx", OnLocateDataSource, hotelName);
            
        }

        private void OnLocateDataSource(object sender, GrapeCity.ActiveReports.LocateDataSourceEventArgs args)
        {
            // Datasets with other names, or from other data sources, get no data.
            if (args.DataSourceName == "DataSource1")
            {
                #region 填充数据
                if (args.DataSetName == "DataSet1")
                {
                    args.Data = load_data();
                }
                if (args.DataSetName == "DataSet2")
                {
                    args.Data = GetDateData();
                }
                #endregion
            }
        }
        #endregion

        #region 填充数据
        private object load_data()
        {
            // The pickers are read through the dispatcher so this works even if the viewer
            // requests data off the UI thread.
            this.Dispatcher.Invoke(new Action(() => {
                begintime = BeginDate.SelectedValue;
                endtime = EndDate.SelectedValue; 
            }));
            
            // The check-in query is the same as the all-day report's, except that it passes "4"
            // where that report passes "1".
            return Model.ServiceConnect.UserConnect.GetCheckInDetailByStandCode(begintime, endtime,"4", Common.CommonEnums.ReportHotelCode.ToString());
        }


        /// <summary>
        /// 获取时间
        /// </summary>
        /// <returns></returns>
        private object GetDateData()
        {
            List<ReportDateModel> listDate = new List<ReportDateModel>();
            var date = new ReportDateModel();
            // Null bounds fall back to DateTime.MinValue and MaxValue, so the date dataset always
            // has one complete row.
            date.StartTime = PAR.StartTime ?? DateTime.MinValue;
            date.EndTime = PAR.EndTime ?? DateTime.MaxValue;
            listDate.Add(date);
            return listDate;
        }
        #endregion

        #region 列表点击事件

        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {

            var comReport = new CommReport();
            comReport.OnLoadData += OnLocateDataSource;
            string s = e.HyperLink.ToString();
            var dic = CommStaticMethod.HyperLinkToDictionary(s);
            // Starting from an empty list means a non-grouped link falls through to the
            // single-order path in GetchildSource.
            ordernos = new List<string>();
            if (dic["groupmark"].ToString() == "1")
            {
                // A groupmark of "1" means every order sharing the link's relacode is collected,
                // and the child report then shows their accounts together.
                var ol = Model.ServiceConnect.UserConnect.QueryAllTUOrderRelaPage(new Model.UserService.TUOrderRela() { _hotelcode = Common.CommonEnums.ReportHotelCode, _rela_code = dic["relacode"].ToString() }, null).List;

                foreach (OrderQueryModel list in ol)
                {
                    ordernos.Add(list.UOrder._order_no);
                }
            }
            orderno = dic["orderno"].ToString();
            string ChildrenReportName = dic["ChildrenReportName"].ToString() + ".rdlx";
            var c = new ChildrenRpt();
            // The child report's data comes through the ReportDataSet overload subscribed above,
            // so orderno and ordernos must be set before this line.
            comReport.DisplayReport(c.Children_ReportViewer, ChildrenReportName, "");
            // Marks the link as handled by this code.
            e.Handled = true;
            
           c.Owner = Application.Current.MainWindow;
           // Opens as a modal dialog owned by the main window and returns once the user closes it.
           c.ShowDialog();
           
        }

        private object OnLocateDataSource(ReportDataSet rds)
        {
            #region 填充数据
            object obj = null;
            // Returns null for any dataset other than ChildDataSet1 of DataSource1.
            if (rds.DataSource == "DataSource1" && rds.DataSet == "ChildDataSet1")
            {
                obj = GetchildSource();
            }
            return obj;
            #endregion
        }
        /// <summary>
        /// 获取子报表数据
        /// </summary>
        /// <returns></returns>
        private object GetchildSource()
        {
            List<OrderCheckChild> list = new List<OrderCheckChild>();

            var _accounts = Model.ServiceConnect.HotelConnect.QueryHAccountsPage(new Model.HotelService.THAccounts() { _hotel_code = Common.CommonEnums.ReportHotelCode,_no = orderno}, null).List.ToList();
            // With grouped orders, the accounts queried for orderno above are not used, and each
            // listed order number is queried in its place.
            if (ordernos.Count()>0)
            {
                foreach(var ordre in ordernos)
                {
                    #region
                    var _accounts2 = Model.ServiceConnect.HotelConnect.QueryHAccountsPage(new Model.HotelService.THAccounts() { _hotel_code = Common.CommonEnums.ReportHotelCode , _no = ordre}, null).List.ToList();

                    foreach (var item in _accounts2)
                    {
                        OrderCheckChild model = new OrderCheckChild();
                        model.consumemoney = 0;
                        model.jsmoney = 0;
                        model.no = item._no;
                        model.name = item._name;
                        model.room_no = item._room_no;
                        model.Creater = item._creater;
                        // Rows created by "System" keep that value as is, and other creator ids
                        // are looked up, where First() throws if the user is not found.
                        if (item._creater != "System")
                        {
                            model.Creater = Model.WareHouseConnect.SearchHUser(new Model.HotelService.THUser() { _user_id = item._creater }).First()._name;
                        }
                        model.consume_time = item._consume_time;
                        model.businessname = item.BusinessName;
                        model.class_no = item._class_no;
                        // Amounts split by business type: "YW-SR" fills consumemoney and "YW-JS"
                        // fills jsmoney, so a 150 consumption row reads consumemoney 150, jsmoney
                        // 0.
                        if (item._business_type.Contains("YW-SR"))
                        {
                            model.consumemoney = item._money;
                        }
                        if (item._business_type.Contains("YW-JS"))
                        {
                            model.jsmoney = item._money;
                        }

                        list.Add(model);
                    }
                    #endregion
                }
            }
            else
            {
                foreach (var item in _accounts)
                {
                    OrderCheckChild model = new OrderCheckChild();
                    model.consumemoney = 0;
                    model.jsmoney = 0;
                    model.no = item._no;
                    model.name = item._name;
                    model.room_no = item._room_no;
                    model.Creater = item._creater;
                    if (item._creater != "System")
                    {
                        model.Creater = Model.WareHouseConnect.SearchHUser(new Model.HotelService.THUser() { _user_id = item._creater }).First()._name;
                    }
                    model.consume_time = item._consume_time;
                    model.businessname = item.BusinessName;
                    model.class_no = item._class_no;
                    if (item._business_type.Contains("YW-SR"))
                    {
                        model.consumemoney = item._money;
                    }
                    if (item._business_type.Contains("YW-JS"))
                    {
                        model.jsmoney = item._money;
                    }

                    list.Add(model);
                }
            }
            return list;
        }

        #endregion
    }
}
