/*
 * Builds a per-operator check-in performance summary for a chosen date range and shows it in an
 * ActiveReports viewer. SearchReport runs once from the constructor and again on each search
 * click. It reads the date pickers, loads all users and the check-in records for the report hotel,
 * and groups the records by the user who created them. It stores one summary row per user in
 * u_list and the range in PAR, then displays the report. The viewer's OnLocateDataSource callback
 * reads u_list and PAR, so SearchReport must finish before the report asks for data, and it must
 * also set document before Export_Button_Click can use it.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using System.Collections.Generic;
using GrapeCity.ActiveReports.Viewer.Wpf;
using Common;
using Model;
using Model.HotelService;
using Model.UserModels;
using System.Windows.Resources;
using Reports.ReportModels;
using Report.Models;
using System.Windows;
using Common.CommonLogic;
using Common.IService;
using Common.Service;

namespace Reports.View
{
    /// <summary>
    /// CheckinFeatSummaryReport.xaml 的交互逻辑
    /// </summary>
    public partial class CheckinFeatSummaryReport : System.Windows.Controls.UserControl
    {
        private PageDocument document;

		private string hotelName = string.Empty;

		/// <summary>
		/// Defaults to the first day of the current month through now, but SearchReport overwrites
		/// both ends from the date pickers on every run before the report reads them.
		/// </summary>
		private Model.HotelService.ReportInPutPar PAR = new ReportInPutPar()
        {
            StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            EndTime = DateTime.Now           
        };

		/// <summary>
		/// Rebuilt from scratch by each SearchReport and handed to the report as DataSet1 by
		/// load_data.
		/// </summary>
		List<CheckinFeatRptModel> u_list;

        public CheckinFeatSummaryReport()
        {
            InitializeComponent();
			Init();
        }
		
		public void Init()
        {
			SearchReport();
        }
	
		public void SearchReport()
		{
			int num_total = 0;
			float nights_total = 0;
		    decimal roomFee_total = 0;
		    decimal consume_total = 0;
		    int t_num_total = 0;
		    float t_nights_total = 0;
		    decimal t_roomFee_total = 0;
		    decimal t_consume_total = 0;
            // If either picker is empty, both are reset to cover today, from 00:00:00.000 to
            // 23:59:59.999, so one empty picker also discards the other's value.
            if (BeginDate.SelectedValue == null || EndDate.SelectedValue == null)
            {
                BeginDate.SelectedValue = DateTime.Now.Date;
                EndDate.SelectedValue = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            }
		    DateTime BeginDateTime = Convert.ToDateTime(BeginDate.SelectedValue);
		    DateTime EndDateTime = Convert.ToDateTime(EndDate.SelectedValue);

		    u_list = new List<CheckinFeatRptModel>();

		    // An empty THUser is passed as the condition; the report only lists users who are in
		    // this result and who have at least one qualifying record.
		    ObservableCollection<THUser> userlist = WareHouseConnect.SearchHUser(new THUser());
		    Model.UserService.TUOrderRela condition = new Model.UserService.TUOrderRela
		    {
		        _where_begintime = BeginDateTime,
		        _where_endtime = EndDateTime,
                _hotelcode = CommonEnums.ReportHotelCode,
                _in_state = "'"+Constants.RZZT3+"','"+Constants.RZZT4+"','"+Constants.RZZT5+"','"+Constants.RZZTFZ+"'",
		    };        
		    // Null is passed as the paging argument, and every returned record feeds the grouping
		    // below.
		    List<CheckinFeatModel> list = ServiceConnect.UserConnect.QueryCheckinFeatPage(condition,null).List.ToList();
            //主单
            var mainOrder = list.Where(y => y._in_state != "6" && y._main_mark == "1").ToList();
            //子单
            var teamOrder = list.Where(z => z._group_mark == "2").ToList();
		    foreach (var user in userlist)
		    {
                // Records whose room fee and consumption are both zero are not counted in this
                // user's totals.
                var lists = list.Where(x => x._in_creater == user._user_id && (x._roomfee != 0 || x._consume != 0)).ToList();
                // Unlike the other two filters, this one ignores amounts, so a main order with
                // zero fees still counts toward teamNum.
                var mainUser = mainOrder.Where(y => y._in_creater == user._user_id).ToList();
                var teamUser = teamOrder.Where(y => y._in_creater == user._user_id && (y._roomfee != 0 || y._consume != 0)).ToList();
                // Users with no non-zero record are skipped entirely, so their main and sub-order
                // figures never reach the team totals either.
                if (lists.Count >0)
                {
                    float nights = 0;
                    decimal roomFee = 0;
                    decimal consume = 0;
                    float t_nights = 0;
                    decimal t_roomFee = 0;
                    decimal t_consume = 0;
                    CheckinFeatRptModel model = new CheckinFeatRptModel();
                    model.StartTime = BeginDateTime;
                    model.EndTime = EndDateTime;
                    model.Cashier = user._name;
                    model.num = lists.Count;
                    num_total += model.num;
                    // The team columns sum the sub-orders, but teamNum below is the count of this
                    // user's main orders, not of the sub-orders.
                    for (int y = 0; y < teamUser.Count; y++)
                    {
                        t_nights += Convert.ToSingle(teamUser[y]._jys);
                        t_roomFee += Convert.ToDecimal(teamUser[y]._roomfee);
                        t_consume += Convert.ToDecimal(teamUser[y]._consume);
                    }
                    for (int x = 0; x < lists.Count; x++)
                    {
                        nights += Convert.ToSingle(lists[x]._jys);
                        roomFee += Convert.ToDecimal(lists[x]._roomfee);
                        consume += Convert.ToDecimal(lists[x]._consume);
                    }                    
                    model.Nights = nights;
                    model.RoomFee = roomFee;
                    model.Consume = consume;
				    nights_total += model.Nights;
				    roomFee_total += model.RoomFee;
				    consume_total += model.Consume;
                    model.teamNum = mainUser.Count;
                    model.teamNights = t_nights;
                    model.teamRoom = t_roomFee;
                    model.teamConsume = t_consume;
                    t_num_total += model.teamNum;
                    t_nights_total += model.teamNights;
                    t_roomFee_total += model.teamRoom;
                    t_consume_total += model.teamConsume;
                    // These totals accumulate across the loop, so each row carries the totals up
                    // to and including itself. For example, if user A has 3 records and user B has
                    // 2, A's NumTotal is 3 and B's is 5, and the last row holds the grand totals.
                    model.NumTotal = num_total;
                    model.NightsTotal = nights_total;
                    model.RoomFeeTotal = roomFee_total;
                    model.ConsumeTotal = consume_total;
                    model.Numt = t_num_total;
                    model.Nightst = t_nights_total;
                    model.Roomt = t_roomFee_total;
                    model.Consumet = t_consume_total;
                    u_list.Add(model);
                }
			}
		    PAR.StartTime = BeginDateTime;
			PAR.EndTime = EndDateTime;
		    // First() throws if no hotel matches the report hotel code.
		    hotelName = ServiceConnect.HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            // The returned document is kept for Export_Button_Click, and the report pulls its data
            // sets through OnLocateDataSource.
            document = this.ReportViewer.DisplayReport("CheckinFeatSummaryRpt.rdlx", this.OnLocateDataSource, hotelName);
		}				
        //报表数据绑定
        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Any data source or data set with another name gets no data.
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
        //报表数据
        private object load_data()
        {


			
            return u_list;
        }
		//报表参数
		private object GetDateData()
		{
			// The report gets exactly one row holding the searched range. The dates are read with
			// .Value, and SearchReport always assigns both before it displays the report.
			List<ReportDateModel> list = new List<ReportDateModel>();
			ReportDateModel model = new ReportDateModel();
			model.StartTime = PAR.StartTime.Value;
			model.EndTime = PAR.EndTime.Value;
			list.Add(model);
			return  list;
		}
        public void HandleTeamOrder(List<CheckinFeatModel> mainOrder,List<CheckinFeatModel> teamOrder)
        {
            // For each main order, the code finds the sub-orders that share its _rela_code. When
            // the main order is itself among them and another remains, the main order takes the
            // creator of the first remaining one. For example, if main M and sub-orders M and S
            // share a code, then after M is removed the list holds S, and M's _in_creater becomes
            // S's.
            foreach (var ite in mainOrder)
            {
                var list = teamOrder.Where(x => x._rela_code == ite._rela_code).ToList();
                if(list.Remove(ite) && list.Count >0)
                {
                    ite._in_creater = list[0]._in_creater;
                }
            }
        }
        //冲帐单处理
        public void HandleReverseOrder(List<CheckinFeatModel> allOrder,List<CheckinFeatModel> reverseOrder)
        {
            // Each reversal entry is matched by its _related_order_no to an order's _order_no. Its
            // room fee, consumption and nights are then added onto that order, so a negative
            // reversal reduces the order. The order is removed and added back, which moves it to
            // the end of allOrder. If no order matches, FirstOrDefault yields null, Remove returns
            // false and the entry is ignored.
            foreach (var ite in reverseOrder)
            {
                var order = allOrder.Where(y => y._order_no == ite._related_order_no).FirstOrDefault();
                if (allOrder.Remove(order))
                {
                    order._roomfee = order._roomfee + ite._roomfee;
                    order._consume = order._consume + ite._consume;
                    order._jys = order._jys + ite._jys;
                    allOrder.Add(order);
                }

            }
        }

		private void RadButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
		    SearchReport();
		}
		
		/// <summary>
		/// Returns the first system constant that matches the given condition, or null when none
		/// matches.
		/// </summary>
		public THSysConstant GetBusinessTime(THSysConstant sys)
        {
            ObservableCollection<THSysConstant> listSys = new ObservableCollection<THSysConstant>();
            THSysConstant row = new THSysConstant();
            listSys = ServiceConnect.HotelConnect.SearchHSysConstant(sys);
            row = listSys.FirstOrDefault();
            return row;
        }

		private void Export_Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
            // Exports whatever document the latest SearchReport displayed, under the given title.
            document.ExprtOut("前台业绩汇总");
		}
    }
}
