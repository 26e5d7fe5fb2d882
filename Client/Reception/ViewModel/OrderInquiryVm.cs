/*
 * Backs a hotel reception order inquiry screen. It fills the filter pickers and turns the chosen
 * order type, date range, stay standard and optional advanced fields into a TUOrderRela filter. It
 * then loads one page of OrderQueryModel rows through UserConnect. The last filter is kept in uo
 * so that Excel export re-runs the same search. For one selected order, QueryInfo loads its linked
 * orders, its accounts with totals, or its operation log. The class also prints detail bills and
 * single vouchers, and undoes a checkout after a chain of room, shift and team checks, then writes
 * a log entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Event;
using Common.ShowWindow;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomService;
using Model.UserModels;
using Model.UserService;
using Model.ServiceConnect;
using Common.CommBusiness;
using Common.ViewModelBase;
using GrapeCity.ActiveReports;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using static Common.Constants;
using TUOrder = Model.UserService.TUOrder;
using PageUtil = Model.UserService.PageUtil;

namespace Reception.ViewModel
{
	/// <summary>
	/// Relies on BaseViewModel for RaisePropertyChanged and IsBusy. Every bindable property below
	/// raises change notification by its name as a string, so renaming a property means renaming
	/// that string too.
	/// </summary>
	public class OrderInquiryVm : BaseViewModel
	{
		private IUnityContainer _unity;
		private IRegionManager _region;
		
		/// <summary>
		/// Filter built by the most recent QueryBySelectOrderList call. It is replaced at the start
		/// of each query and read again by CreateExportDataSoure, so the export follows the last
		/// search run, not the current picker values.
		/// </summary>
		private TUOrderRela uo;
		/// <summary>
		/// Only fills the pickers through Refresh. No order query runs until QueryBySelectOrderList
		/// is called.
		/// </summary>
		public OrderInquiryVm(IUnityContainer unity, IRegionManager region)
		{
			DisPlayName = "订单查询";
			_unity = unity;
			_region = region;
			Refresh();
		}
		/// <summary>
		/// Rebuilds the three picker lists. Each list is cleared first, so repeated calls do not
		/// duplicate entries. The defaults are Ordertype1 and the 全部 standard, whose empty code
		/// makes the query skip the standard-type filter. Any exception is reported through the
		/// generic EXCEPTION message and not rethrown.
		/// </summary>
		public void Refresh()
		{
			try
			{
				// 初始化订单查询类型
				OrderTypeList.Clear();
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype1});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype2});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype3});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype4});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype5});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype6});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.OrdertypeFJ});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype8});
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype9});
				// Ordertype7 is added last, so it is listed after 8 and 9. The query matches order
				// types by value, not by position.
				OrderTypeList.Add(new OrderInquiryType{OrderType = Constants.Ordertype7});
				SelectOrderType = OrderTypeList.FirstOrDefault(x=>x.OrderType == Constants.Ordertype1);
				
				// 初始化订单日期
				OrderDateList.Clear();
				OrderDateList.Add(new OrderInquiryDate{OrderDate = Constants.Orderdate1});
				OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate2});
				OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate3});
				OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate4});
				OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate5});
				OrderDateList.Add(new OrderInquiryDate { OrderDate= Constants.Orderdate6});
				OrderDateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate7});
				// Orderdate7 has no branch in the query's date switch, so choosing it applies no
				// checkout-time window.
				SelectOrderDate= OrderDateList.FirstOrDefault(x => x.OrderDate == Constants.Orderdate1);
				
				//入住标准
				StandardTypeList.Clear();
				// These StandardCode values are copied into uo._standard_type by the query. The
				// names are only for display.
				StandardTypeList.Add(new OrderInquiryStandardType {StandardCode = "1", StandardName = "全天房"});
				StandardTypeList.Add(new OrderInquiryStandardType {StandardCode = "2", StandardName = "钟点房"});
				StandardTypeList.Add(new OrderInquiryStandardType {StandardCode = "3", StandardName = "特殊房"});
				StandardTypeList.Add(new OrderInquiryStandardType {StandardCode = "4", StandardName = "免费房"});
				StandardTypeList.Add(new OrderInquiryStandardType {StandardCode = "", StandardName = "全部"});
				SelectStandardType= StandardTypeList.FirstOrDefault(cc => cc.StandardName=="全部");
				
			}
			catch(Exception ex)
			{
				CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
				EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
				eventHandlerArgs.Message = Constants.EXCEPTION;
				onShowMessageEvent(null, eventHandlerArgs);
			}
		}

		#region 打印账单

		/// <summary>
		/// Each read returns a new DelegateCommand. CanExecBillPrint always returns true, so the
		/// command never disables itself.
		/// </summary>
		public DelegateCommand BillPrintCommand
		{
			get { return new DelegateCommand(ExecBillPrint, CanExecBillPrint); }
		}

		/// <summary>
		/// Prints whatever SelectOrders holds. QueryInfo sets that property, and its getter returns
		/// an empty OrderQueryModel when nothing has been chosen.
		/// </summary>
		private void ExecBillPrint()
		{
			//账单明细打印
			PrintMXZD(SelectOrders);
		}

		private bool CanExecBillPrint()
		{
			return true;
		}

		#endregion
		/// <summary>
		/// Builds a new filter and runs one paged query. The chosen items are written back to the
		/// Select properties, so the view shows what was queried. The order type sets state fields
		/// and IsEnabled, and the date window is applied only when IsEnabled is true. The standard
		/// code is added when it is non-empty, and the advanced fields only when isAdvanceSearch is
		/// set. On an exception the list stays cleared and a generic message is shown.
		/// </summary>
		public void QueryBySelectOrderList(OrderInquiryType itemtype, OrderInquiryDate itemdate, OrderInquiryStandardType itemStandardType, int pageindex, int pagesize, bool isAdvanceSearch=false)
		{
			// IsBusy is set before the load starts and is reset by the second delegate handed to
			// LoadData.
			IsBusy = true;
			AsyncLoadData asyncLoadData = new AsyncLoadData();
			asyncLoadData.LoadData(
				() =>
				{
					// A fresh filter is created on every call, so fields set for the previous
					// order type never carry over.
					uo = new TUOrderRela();
					SelectOrderType = itemtype;
					SelectOrderDate = itemdate;
					SelectStandardType = itemStandardType;
					try
					{
						OrdersList.Clear();
						if (itemtype.OrderType == Constants.Ordertype1)  //未入住
						{
							// IsEnabled is bound by the view and also gates the date filter below.
							// Types that set it to false use their own fixed time fields instead
							// of a date window.
							IsEnabled = false;
							uo._in_state = RZZT3;
						}
						else if (itemtype.OrderType == Constants.Ordertype2)  //逾期未到
						{
							IsEnabled = false;
							uo._in_state = RZZT3;
							// Adds _where_endtime which, like the other fixed times, holds the
							// moment this view model was created.
							uo._where_endtime = _whereendtime;
						}
						else if (itemtype.OrderType == Constants.Ordertype3)  //预期未退
						{
							IsEnabled = false;
							uo._in_state = RZZT4;
							// Combines the in-house state with a begin time and a checkout window
							// whose two ends are the same instant, _whereouttime.
							uo._where_begintime = _wherebegintime;
							uo._where_outtime = _whereouttime;
							uo._where_outtime2 = _whereouttime;
						}
						else if (itemtype.OrderType == Constants.Ordertype4)  //已入住
						{
							IsEnabled = true;
							uo._in_state = RZZT4;
						}
						else if (itemtype.OrderType == Constants.Ordertype5)  //已离店
						{
							IsEnabled = true;
							uo._in_state = RZZT5;
						}
						else if (itemtype.OrderType == Constants.Ordertype6)  //未结账
						{
							IsEnabled = true;
							uo._invoic_state = JZZT0;
						}
						else if (itemtype.OrderType == Constants.OrdertypeFJ)   //赠送房
						{
							IsEnabled = false;
							uo._in_state = RZZTFZ;
						}
						else if (itemtype.OrderType == Constants.Ordertype7)  //全部
						{
							// Sets no state filter, so only the date window, the standard and the
							// advanced fields narrow the result.
							IsEnabled = true;
						}
						else if (itemtype.OrderType == Constants.Ordertype8)  //手工OTA订单
						{
							IsEnabled = true;
							// Both OTA queries use order type "6". They differ only in which of
							// _third_order_no and _where_condition is set to "1"; the other is set
							// to null.
							uo._order_type = "6";	//OTA的选项
							uo._third_order_no = "1";
							uo._where_condition = null;
						}
						else if (itemtype.OrderType == Constants.Ordertype9) //非手工OTA订单
						{
							IsEnabled = true;
							uo._order_type = "6";	//OTA的选项
							uo._where_condition = "1";
							uo._third_order_no = null;
						}

						if (IsEnabled)
						{
							//订单日期
							if (itemdate.OrderDate == Constants.Orderdate1)
							{
								// Subtracts the hours and minutes of _whereouttime to reach
								// midnight. The end is that midnight plus 24 hours less 0.1
								// second. Example: a base of 14:35:00 gives 00:00:00 to 23:59:59.9
								// on the same day.
								uo._where_outtime = _whereouttime.AddHours(-_whereouttime.Hour).AddMinutes(-_whereouttime.Minute); //今天零点开始
								uo._where_outtime2 = _whereouttime.AddHours(-_whereouttime.Hour)
									.AddMinutes(-_whereouttime.Minute)
									.AddHours(24)
									.AddSeconds(-0.1);
							}
							else if (itemdate.OrderDate == Constants.Orderdate2)
							{
								uo._where_outtime = _whereouttime.AddDays(-1);
								uo._where_outtime2 = _whereouttime.AddDays(-1);
							}
							else if (itemdate.OrderDate == Constants.Orderdate3)
							{
								// These windows end at _whereouttime and start 3 or 7 days
								// earlier, at the same time of day.
								uo._where_outtime = _whereouttime.AddDays(-3);
								uo._where_outtime2 = _whereouttime;
							}
							else if (itemdate.OrderDate == Constants.Orderdate4)
							{
								uo._where_outtime = _whereouttime.AddDays(-7);
								uo._where_outtime2 = _whereouttime;
							}
							else if (itemdate.OrderDate == Constants.Orderdate5)
							{
								// Going back Day-1 days lands on the 1st of the current month.
								// Example: on the 17th, going back 16 days gives the 1st, at the
								// current time of day.
								uo._where_outtime = _whereouttime.AddDays(-_whereouttime.Day+1);
								uo._where_outtime2 = _whereouttime;
							}
							else if (itemdate.OrderDate == Constants.Orderdate6)
							{
								// The start is the 1st of this month moved back one month. The end
								// subtracts Day days, which lands on the last day of the previous
								// month. Example: on the 17th, the window runs from the 1st to the
								// last day of last month, both at the current time of day.
								uo._where_outtime = _whereouttime.AddDays(-_whereouttime.Day + 1).AddMonths(-1);
								uo._where_outtime2 = _whereouttime.AddDays(-_whereouttime.Day);
							}
						}

						// The 全部 entry has an empty code, so choosing it leaves _standard_type
						// unset.
						if (!string.IsNullOrEmpty(itemStandardType.StandardCode))
						{
							uo._standard_type = itemStandardType.StandardCode;
						}

						// Advanced fields are copied as they are, including nulls left by
						// CleanCom. The 全部 entries of the three advanced pickers become null, so
						// they add no filter.
						if (isAdvanceSearch)
						{
							uo._where_checkIntime = BeginDateTime;
							uo._where_checkIntime2 = EndDateTime;
							uo._name = Name;
							uo._roomn = Roomn;
							uo._markettype = "全部".Equals(SelectMarketType) ? null : SelectMarketType;
							uo._guestsource = "全部".Equals(SelectChannel) ? null : SelectChannel;
							uo._standard = "全部".Equals(SelectCheckInStandard.StandardName) ? null : SelectCheckInStandard.StandardName;
						}
						// The page index and size go through PageUtil. Page keeps the returned
						// paging data, and its List becomes the grid source.
						Page = UserConnect.QueryAllTUOrderRelaPage(uo, new PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
						OrdersList = Page.List;
					}
					catch(Exception e)
					{
						CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
						EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
						eventHandlerArgs.Message = Constants.EXCEPTION;
						onShowMessageEvent(null, eventHandlerArgs);
					}
					

				}, () => { IsBusy = false;}
			);
		}

		/// <summary>
		/// Makes itemOrderRela the current order, then loads one detail set chosen by index: 0 for
		/// linked orders, 1 for accounts and totals, 2 for the operation log. Any other index only
		/// changes SelectOrders. Each branch clears the old collection on the order before
		/// assigning or filling it.
		/// </summary>
		public void QueryInfo(int index, OrderQueryModel itemOrderRela)
		{
			SelectOrders = itemOrderRela;
			switch (index)
			{
				case 0:
					//查询当前选中订单的入住单列表
					SelectOrders.RelaOrdersList.Clear();
					// Fetches every order that shares this _rela_code, then preselects the one
					// whose order number matches the current order.
					SelectOrders.RelaOrdersList = UserConnect.QueryAllTUOrderRelaPage(new TUOrderRela() { _rela_code = SelectOrders._rela_code }).List;
					SelectOrders.SelectRelaOrders = SelectOrders.RelaOrdersList.FirstOrDefault(x => x._order_no == SelectOrders._order_no);
					break;
				case 1:
					//查询当前订单的账务列表
					if (SelectOrders._invoic_state == "2")
					{
						PrintBillEnabled = false;
					}
					else
					{
						PrintBillEnabled = true;
					}
					SelectOrders.ThAccountsList.Clear();
					// GetAccounts also sets ConsumeTotalCost and ReceivableTotalCost as a side
					// effect.
					SelectOrders.ThAccountsList = GetAccounts(SelectOrders);
					break;
				case 2:
					//操作日志
					SelectOrders.TuCheckInLogList.Clear();
					var seluo = new TUCheckInLog {_order_no = SelectOrders._order_no};
					var clist = UserConnect.SearchUCheckInLog(seluo).List;
					// Each log is copied into a new entry instead of being added directly, so the
					// business code can be replaced by its readable name and _creater can be shown
					// in _name. Fields not copied here keep their default values.
					foreach (TUCheckInLog itemLog in clist)
					{
						var tul = new TUCheckInLog();
						tul._business_type = GetBusinesstypeByChinesse(itemLog._business_type);
						tul._business_detail = itemLog._business_detail;
						tul._create_time = itemLog._create_time;
						tul._name = itemLog._creater;
						tul._id = itemLog._id;
						tul._ip = itemLog._ip;
						tul._isChanged = itemLog._isChanged;
						tul._isDeleted = itemLog._isDeleted;
						tul._price = itemLog._price;
						SelectOrders.TuCheckInLogList.Add(tul);
					}	
					break;
			}
		}

		/// <summary>
		/// Chooses the account query scope from _group_mark and _main_mark, returns the account
		/// rows and updates the two totals. Group "1" and the main order of group "2" query by
		/// _rela_code alone; every other order also passes its own order number. For group "2" the
		/// receivable total is Zsk minus OtherReceivables; for the others it is Zsk directly.
		/// </summary>
		private ObservableCollection<Accounts> GetAccounts(OrderQueryModel SelectOrders)
		{
			ObservableCollection<Accounts> accountsObc = new ObservableCollection<Accounts>();
			BalanceMode<Accounts> balanceMode = new BalanceMode<Accounts>();//balance
			var hAccountsClient = new HAccountsClient();
			switch (SelectOrders._group_mark)
			{
				case "1":
					
					balanceMode =  HotelConnect.SearchHAccountsAndBalance(new THAccounts { _rela_code = SelectOrders._rela_code }, "#");
					accountsObc = balanceMode.List;
					ReceivableTotalCost = balanceMode.OrderAccount.Zsk;
					ConsumeTotalCost = balanceMode.OrderAccount.Zxf;
					break;
				case "2":
					if (SelectOrders._main_mark == "1")  //中心主单
					{
						balanceMode = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _rela_code = SelectOrders._rela_code }, "#");
						accountsObc = balanceMode.List;
						
						ConsumeTotalCost = balanceMode.OrderAccount.Zxf;
						decimal? Zsk = balanceMode.OrderAccount.Zsk;
						decimal? OtherReceivables = balanceMode.OrderAccount.OtherReceivables;
						// Uses nullable subtraction, so the total is null if either value is null.
						// Example: Zsk 1000 and OtherReceivables 200 give 800.
						ReceivableTotalCost = Zsk - OtherReceivables;
					}
					else
					{
						// Non-main orders narrow the query by UOrder._order_no, so UOrder must be
						// set on the model.
						balanceMode = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = SelectOrders.UOrder._order_no, _rela_code = SelectOrders._rela_code }, "#");
						accountsObc = balanceMode.List;
						ConsumeTotalCost = balanceMode.OrderAccount.Zxf;
						decimal? Zsk = balanceMode.OrderAccount.Zsk;
						decimal? OtherReceivables = balanceMode.OrderAccount.OtherReceivables;
						ReceivableTotalCost = Zsk - OtherReceivables;
					}

					break;
				default:
					//其他情况都可归为单人入住账务统计
					balanceMode = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = SelectOrders.UOrder._order_no, _rela_code = SelectOrders._rela_code }, "#");
					accountsObc = balanceMode.List;
					ConsumeTotalCost = balanceMode.OrderAccount.Zxf;
					ReceivableTotalCost = balanceMode.OrderAccount.Zsk;

					break;
			}
			
			return accountsObc;
		}
		
		/// <summary>
		/// Turns a log business code into a display name by casting a number to one of the log
		/// enums and calling ToString. The part before the dash picks the enum, and the part after
		/// it picks the value. Codes with no case, including null, fall back to YdddLog value 0. If
		/// an enum has no member for a value, ToString returns the number itself.
		/// </summary>
		public String GetBusinesstypeByChinesse(string smallbusinesstype)
		{
			var result = string.Empty;
			switch(smallbusinesstype)
			{
				case "Y1-1":
					result = ((YdddLog)1).ToString();
					break;
				case "Y1-2":
					result = ((YdddLog)2).ToString();
					break;
				case "Y1-3":
					result = ((YdddLog)3).ToString();
					break;
				case "Y1-4":
					result = ((YdddLog)4).ToString();
					break;
				case "Y1-5":
					result = ((YdddLog)5).ToString();
					break;
				case "Y1-6":
					result = ((YdddLog)6).ToString();
					break;
				case "Y1-7":
					result = ((YdddLog)7).ToString();
					break;
				case "Y2-0":
					result = ((Rzddlog)0).ToString();
					break;
				case "Y2-1":
					result = ((Rzddlog)1).ToString();
					break;
				case "Y2-2":
					result = ((Rzddlog)2).ToString();
					break;
				case "Y3-0":
					result = ((OrderYdLog)0).ToString();
					break;
				case "Y3-1":
					result = ((OrderYdLog)1).ToString();
					break;
				case "Y3-2":
					result = ((OrderYdLog)2).ToString();
					break;
				case "Y3-3":
					result = ((OrderYdLog)3).ToString();
					break;
				case "Y3-4":
					result = ((OrderYdLog)4).ToString();
					break;
				case "Y3-5":
					result = ((OrderYdLog)5).ToString();
					break;
				case "Y3-6":
					result = ((OrderYdLog)6).ToString();
					break;
				case "Y3-7":
					result = ((OrderYdLog)7).ToString();
					break;
				case "Y3-8":
					result = ((OrderYdLog)8).ToString();
					break;
				case "Y3-9":
					result = ((OrderYdLog)9).ToString();
					break;
				case "Y3-10":
					result = ((OrderYdLog)10).ToString();
					break;
				case "Y3-11":
					result = ((OrderYdLog)11).ToString();
					break;
				// There is no case for Y3-12, so that code falls to the default branch.
				case "Y3-13":
					result = ((OrderYdLog)13).ToString();
					break;
				case "Y4-0":
					result = ((ZwLog)0).ToString();
					break;
				case "Y4-1":
					result = ((ZwLog)1).ToString();
					break;
				case "Y5-0":
					result = ((TfLog)0).ToString();
					break;
				case "Y5-1":
					result = ((TfLog)1).ToString();
					break;
				case "Y6-0":
					result = ((Other)0).ToString();
					break;
				case "Y6-1":
					result = ((Other)1).ToString();
					break;
				case "Y6-2":
					result = ((Other)2).ToString();
					break;
				case "Y6-3":
					result = ((Other)3).ToString();
					break;
				case "Y7-0":
					result = ((MemberLog)0).ToString();
					break;
				case "Y7-1":
					result = ((MemberLog)1).ToString();
					break;
				case "Y7-2":
					result = ((MemberLog)2).ToString();
					break;
				// RoolBackCheckOut writes Y8-2, which this switch maps to LdLog value 2.
				case "Y8-0":
					result = ((LdLog)0).ToString();
					break;
				case "Y8-1":
					result = ((LdLog)1).ToString();
					break;
				case "Y8-2":
					result = ((LdLog)2).ToString();
					break;
				case "Y9-0":
					 result = ((LockLog)0).ToString();
					break;
				case "Y9-1":
					result = ((LockLog)1).ToString();
					break;
				case "Y9-2":
					result = ((LockLog)2).ToString();
					break;
				case "Y9-3":
					result = ((LockLog)3).ToString();
					break;
				default:
					result = ((YdddLog)0).ToString();
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Built once and cached, unlike the DelegateCommand properties, which are recreated on
		/// every read.
		/// </summary>
		private ICommand _cleanCommand;
		public ICommand CleanCommand
		{
			get
			{
				return _cleanCommand ?? (_cleanCommand = new RelayCommand(param => {CleanCom(); }));
			}
		}
		
		/// <summary>
		/// Clears the advanced-search inputs. Index 0 of Channel, MarketType and CheckInStandardObc
		/// is 全部 in each list, which the query turns into no filter. Reading these properties
		/// builds the lists if they do not exist yet; CheckInStandardObc then calls the hotel and
		/// room services.
		/// </summary>
		private void CleanCom()
		{
			BeginDateTime = null;
			EndDateTime = null;
			Name = null;
			Roomn = null;
			SelectChannel = Channel[0];
			SelectMarketType = MarketType[0];
			SelectCheckInStandard = CheckInStandardObc[0];
		}
		
		
		/// <summary>
		/// 撤销退房
		/// </summary>
		/// <param name="obj"></param>
		public  void RoolBackCheckOut(OrderRelaModel obj)
		{
			// The guards run in this order, and each one shows a message and stops. They reject an
			// empty room number, any order found on the room, a room in state OO or locked, and a
			// checkout from another shift. For group mark "2" they also reject a team whose
			// relation record has _in_state "4". The user is asked to confirm only after every
			// guard passes.
			if(string.IsNullOrWhiteSpace(obj.RoomNumber))		
			{
				CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
				EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
				eventHandlerArgs.Message = "该房间号为空,不能撤销退房";
				onShowMessageEvent(null, eventHandlerArgs);
				return;
			}
			// Any order that SearchUOrder returns for this room number blocks the rollback.
			var uos = UserConnect.SearchUOrder(new TUOrder() { _room_no = obj.RoomNumber });
			if (uos.Count > 0)
			{
				CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
				EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
				eventHandlerArgs.Message = "该房间已住人";
				onShowMessageEvent(null, eventHandlerArgs);
				return;
			}
			// Only the first matching room record is checked. If no record is found, both room
			// checks are skipped.
			var rooms = RoomConnect.SearchRRoom(new TRRoom() {_room_no = obj.RoomNumber}).ToList();
			if (rooms.Count > 0)
			{
				if (rooms.First()._room_state_code == "OO")
				{
					CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
					EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
					eventHandlerArgs.Message = "该房是维修房";
					onShowMessageEvent(null, eventHandlerArgs);
					return;
				}
				
				if (rooms.First()._lock_room == 1)
				{ 
					CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
					EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
					eventHandlerArgs.Message = "该房是锁房";
					onShowMessageEvent(null, eventHandlerArgs);
					return;
				}
			}
			// The current shift is taken as the first one with _whether 0, and obj.Outorder must
			// equal its _no. If no such shift is returned, the shift check is skipped.
			var shifts = HotelConnect.SearchHShift(new THShift { _whether = 0 });
			if (shifts.Count > 0)
			{
				var num = shifts.First()._no;
				if (obj.Outorder != num)
				{
					CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
					EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
					eventHandlerArgs.Message = "该订单已跨班次";
					onShowMessageEvent(null, eventHandlerArgs);
					return;
				}
			}
			
			if (obj._group_mark == "2")
			{
				// Looks up the team's relation record with _rela_code in both the relation field
				// and the order-number field.
				var orderRela = UserConnect.SearchUOrderRela(new TUOrderRela() { _rela_code = obj._rela_code,_order_no=obj._rela_code});
				if (orderRela.Count > 0 && orderRela.First()._in_state == "4")
				{
					CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
					EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
					eventHandlerArgs.Message = "该订单所在团队已退团";
					onShowMessageEvent(null, eventHandlerArgs);
					return;
				}
			}
			// Anything except an explicit true from the dialog cancels the rollback.
			if (UMessageBox.Show(Constants.TOOLTIPTITLE, "确认要撤销退房吗?") != true) return;
			TUOrder orderoff = obj.UOrder;
			// RoolBackCheckOutService takes the AutoChargingService TUOrder, so the UserService
			// order is copied field by field. A field not listed here reaches the service with its
			// default value. _hotelcode comes from obj, not from the order.
			Model.AutoChargingService.TUOrder order = new Model.AutoChargingService.TUOrder
			{
				_id = orderoff._id,
				_order_no = orderoff._order_no,
				_hotelcode = obj._hotelcode,
				_name = orderoff._name,
				_spell = orderoff._spell,
				_cred_type_code = orderoff._cred_type_code,
				_cred_no = orderoff._cred_no,
				_email = orderoff._email,
				_room_no = orderoff._room_no,
				_room_type_code = orderoff._room_type_code,
				_standard_type = orderoff._standard_type,
				_standard = orderoff._standard,
				_is_handprice = orderoff._is_handprice,
				_price = orderoff._price,
				_market_type = orderoff._market_type,
				_channel = orderoff._channel,
				_check_in_time = orderoff._check_in_time,
				_due_check_out_time = orderoff._due_check_out_time,
				_days = orderoff._days,
				_secrecy = orderoff._secrecy,
				_address =orderoff. _address,
				_others = orderoff._others,
				_call_level = orderoff._call_level,
				_account_to = orderoff._account_to,
				_free_talk = orderoff._free_talk,
				_create_time = orderoff._create_time,
				_member_acc_no = orderoff._member_acc_no,
				_unit_acc_no = orderoff._unit_acc_no,
				_in_class_no = orderoff._in_class_no,
				_in_creater = orderoff._in_creater,
				_salesman = orderoff._salesman,
				_invoice_no = orderoff._invoice_no,
				_park_no = orderoff._park_no,
				_need_breakfast = orderoff._need_breakfast,
				_breakfast = orderoff._breakfast,
				_remark = orderoff._remark,
				_activity_code = orderoff._activity_code,
				_guarantee_no = orderoff._guarantee_no,
				_archives_no = orderoff._archives_no,
				_medi_code = orderoff._medi_code,
				_room_manage_state = orderoff._room_manage_state,
				_room_manage_remark = orderoff._room_manage_remark,
				_room_code = orderoff._room_code,
				_order_type = orderoff._order_type,
				_order_source = orderoff._order_source,
				_third_order_no = orderoff._third_order_no,
				_credit_limit = orderoff._credit_limit,
				_room_credit_limit = orderoff._room_credit_limit,
			};
			// When this returns false, nothing after it runs, so the room state is not refreshed
			// and no log is written.
			bool b = HotelConnect.RoolBackCheckOutService(obj._rela_code, order,obj._group_mark);
			if (!b)
			{
				CustomShowMessage.ShowMessageEventHandler onShowMessageEvent = CustomShowMessage.ShowMessage;
				EventHandlerArgs eventHandlerArgs = new EventHandlerArgs();
				eventHandlerArgs.Message = "撤销退房失败";
				onShowMessageEvent(null, eventHandlerArgs);
				return;
			}
			// The room-state refresh uses _room_code, while the log below records _room_no.
			MessageEx.RefreshRoomStateEx(order._room_code);//刷新控台房态
			// The log takes the hotel code, IP and operator name from the current user. Y8-2 under
			// Y8 is the code that GetBusinesstypeByChinesse later displays for this entry.
			var checkInLog = new TUCheckInLog();
			checkInLog._hotel_code = User.GetUser()._hotel_code;
			checkInLog._ip = User.GetUser()._ip;
			checkInLog._room_no = obj.UOrder._room_no;
			checkInLog._order_no = obj.UOrder._order_no;
			checkInLog._creater = User.GetUser()._name;
			checkInLog._name = obj.UOrder._name;
			checkInLog._business_type = "Y8-2";
			checkInLog._business_detail = "离店日志(撤销退房成功:/房间号:"+checkInLog._room_no+"/操作时间："+ DateTime.Now+")";
			checkInLog._bigbusiness_type = "Y8";
			checkInLog._create_time = DateTime.Now;
			UserConnect.SaveUCheckInLog(checkInLog);
		}

		#region 绑定

		/// <summary>
		/// Set by GetAccounts from the balance's Zxf.
		/// </summary>
		private decimal? _consumeTotalCost;
		public decimal? ConsumeTotalCost
		{
			get { return _consumeTotalCost; }
			set
			{
				_consumeTotalCost = value;
				RaisePropertyChanged("ConsumeTotalCost");
			}
		}
		/// <summary>
		/// Set by GetAccounts; for group "2" orders it excludes OtherReceivables.
		/// </summary>
		private decimal? _receivableTotalCost;
		public decimal? ReceivableTotalCost
		{
			get { return _receivableTotalCost; }
			set
			{
				_receivableTotalCost = value;
				RaisePropertyChanged("ReceivableTotalCost");
			}
		}
		
		private bool _isenabled;
		public bool IsEnabled
		{
			get { return _isenabled; }
			set
			{
				_isenabled = value;
				RaisePropertyChanged("IsEnabled");
			}
		}
		
		private bool _isInquiry;
		public bool IsInquiry
		{
			get { return _isInquiry; }
			set
			{
				_isInquiry = value;
				RaisePropertyChanged("IsInquiry");
			}
		}
		/// <summary>
		/// Base times for every date window. They are captured once when the view model is
		/// constructed, and nothing in this class updates them.
		/// </summary>
		private readonly DateTime _wherebegintime = DateTime.Now;
		private readonly DateTime _whereendtime = DateTime.Now;
		private DateTime _whereouttime = DateTime.Now;

		private string _isremark = "更多>>";
		public string IsRemark
		{
			get { return _isremark; }
			set
			{
				_isremark = value;
				RaisePropertyChanged("IsRemark");
			}
		}
		//入住开始时间
		private DateTime? _begindatetime;
		public DateTime? BeginDateTime
		{
			get { return _begindatetime; }
			set
			{
				_begindatetime = value;
				RaisePropertyChanged("BeginDateTime");
			}
		}

		//入住结束时间
		private DateTime? _enddatetime;
		public DateTime? EndDateTime
		{
			get { return _enddatetime; }
			set
			{
				_enddatetime = value;
				RaisePropertyChanged("EndDateTime");
			}
		}

		//姓名
		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				RaisePropertyChanged("Name");
			}
		}

		//房间号
		private string _roomn;
		public string Roomn
		{
			get { return _roomn; }
			set
			{
				_roomn = value;
				RaisePropertyChanged("Roomn");
			}
		}

		//客户来源
		private string _selectChannel;
		public string SelectChannel
		{
			get { return _selectChannel; }
			set
			{
				_selectChannel = value;
				RaisePropertyChanged("SelectChannel");
			}
		}

		/// <summary>
		/// Built on first read, with 全部 first. The getter also sets _selectChannel directly, so no
		/// change notification is raised for that default.
		/// </summary>
		private ObservableCollection<String> _channelObc;
		public ObservableCollection<String> Channel
		{
			get
			{
				if (_channelObc != null)return _channelObc;
				_channelObc = new ObservableCollection<String>
				{
					"全部",
					Constants.BRSK,
					((MarkType) 4).ToString(),
					((MarkType) 3).ToString(),
					((MarkType) 1).ToString(),
					((MarkType) 2).ToString(),
					((MarkType) 5).ToString(),
					((MarkType) 6).ToString(),
					((MarkType) 7).ToString(),
					((MarkType) 9).ToString()
				};
				_selectChannel = _channelObc[0];
				return _channelObc;
			}
			set
			{
				_channelObc = value;
				RaisePropertyChanged("Channel");
			}
		}

		//销售类型
		private string _selectMarketType;
		public string SelectMarketType
		{
			get { return _selectMarketType; }
			set
			{
				_selectMarketType = value;
				RaisePropertyChanged("SelectMarketType");
			}
		}

		/// <summary>
		/// Built on first read like Channel. It presets _selectMarketType to 全部 through the field,
		/// without notification.
		/// </summary>
		private ObservableCollection<String> _marketType;
		public ObservableCollection<String> MarketType
		{
			get
			{
				if (_marketType != null) return _marketType;
				_marketType = new ObservableCollection<String>
				{
					"全部",
					Constants.KYSK,
					Constants.KYHY,
					Constants.KYDW,
					Constants.KYZJ
				};
				_selectMarketType = _marketType[0];
				return _marketType;
			}
			set
			{
				_marketType = value;
				RaisePropertyChanged("MarketType");
			}
		}
		
		//入住标准类型集合
		private ObservableCollection<OrderInquiryStandardType> _StandardTypeList;
		public ObservableCollection<OrderInquiryStandardType> StandardTypeList
		{
			// Like the other list and selection getters here, it creates an empty object when the
			// field is null, so bindings, Refresh and the query never receive null.
			get { return _StandardTypeList ?? (_StandardTypeList = new ObservableCollection<OrderInquiryStandardType>()); }
			set
			{
				_StandardTypeList = value;
				RaisePropertyChanged("StandardTypeList");
			}
		}
		//入住标准类型集合
		private OrderInquiryStandardType _selectstandardtype;
		public OrderInquiryStandardType SelectStandardType
		{
			get { return _selectstandardtype ?? ( _selectstandardtype = new OrderInquiryStandardType()); }
			set
			{
				_selectstandardtype = value;
				RaisePropertyChanged("SelectStandardType");
			}
		}

		
	
		//入住标准
		private ObservableCollection<CheckInStandard> _checkInStandardObc;
		public ObservableCollection<CheckInStandard> CheckInStandardObc
		{
			// Loaded lazily through the hotel and room services on first read.
			get { return _checkInStandardObc ?? (_checkInStandardObc = GetCheckInStandardObc()); }
			set
			{
				_checkInStandardObc = value;
				RaisePropertyChanged("CheckInStandardObc");
			}
		}

		//查询入住标准集合
		private ObservableCollection<CheckInStandard> GetCheckInStandardObc()
		{
			// Puts 全部 first, then all-day standards, special-room plans and hourly-room plans,
			// each mapped to a code and a name. It presets the selection to 全部 through the field.
			// The advanced query sends StandardName, not StandardCode.
			var ret = new ObservableCollection<CheckInStandard>();
			ret.Add(new CheckInStandard {StandardName = "全部"});

			var standards = HotelConnect.SearchHStandard(new THStandard()).ToList();//全天房
			var specials = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom()).ToList();//特殊房
			var housrRoom = RoomConnect.SearchRHourRoom(new TRHourRoom()).ToList();//钟点房

			standards.ForEach(x => { ret.Add(new CheckInStandard {StandardCode = x._standard_code, StandardName = x._standard_name}); });
			specials.ForEach(x => { ret.Add(new CheckInStandard {StandardCode = x._plan_code, StandardName = x._planname}); });
			housrRoom.ForEach(x => { ret.Add(new CheckInStandard {StandardCode = x._z_code, StandardName = x._z_name}); });
			_selectCheckInStandard = ret[0];
			return ret;
		}
	
		//入住标准
		private CheckInStandard _selectCheckInStandard;
		public CheckInStandard SelectCheckInStandard
		{
			get { return _selectCheckInStandard ?? (_selectCheckInStandard = new CheckInStandard()); }
			set
			{
				_selectCheckInStandard = value;
				RaisePropertyChanged("SelectCheckInStandard");
			}
		}
		
		
		
		
		//分页
		private DataPage<OrderQueryModel> _page;
		/// <summary>
		/// Replaced whole by each query; its List is copied into OrdersList.
		/// </summary>
		public DataPage<OrderQueryModel> Page
		{
			get { return _page ?? (_page = new DataPage<OrderQueryModel>()); }
			set
			{
				_page = value;
				RaisePropertyChanged("Page");
			}
		}
		//OTA订单绑定集合
		private ObservableCollection<OrderQueryModel> _ordersList;
		public ObservableCollection<OrderQueryModel> OrdersList
		{
			get { return _ordersList ?? (_ordersList = new ObservableCollection<OrderQueryModel>()); }
			set
			{
				_ordersList = value;
				RaisePropertyChanged("OrdersList");
			}
		}
		//OTA订单选中项
		private OrderQueryModel _selectOrders;
		public OrderQueryModel SelectOrders
		{
			get { return _selectOrders ?? (_selectOrders = new OrderQueryModel()); }
			set
			{
				_selectOrders = value;
				RaisePropertyChanged("SelectOrders");
			}
		}
		
		//订单查询类型
		private ObservableCollection<OrderInquiryType> _ordertypeList;
		public ObservableCollection<OrderInquiryType> OrderTypeList
		{
			get { return _ordertypeList ?? (_ordertypeList = new ObservableCollection<OrderInquiryType>()); }
			set
			{
				_ordertypeList = value;
				RaisePropertyChanged("OrderTypeList");
			}
		}
		//订单查询类型
		private OrderInquiryType _selectOrderType;
		public OrderInquiryType SelectOrderType
		{
			get { return _selectOrderType ?? (_selectOrderType = new OrderInquiryType()); }
			set
			{
				_selectOrderType = value;
				RaisePropertyChanged("SelectOrderType");
			}
		}
		
		//订单查询日期
		private ObservableCollection<OrderInquiryDate> _orderdateList;
		public ObservableCollection<OrderInquiryDate> OrderDateList
		{
			get { return _orderdateList ?? (_orderdateList = new ObservableCollection<OrderInquiryDate>()); }
			set
			{
				_orderdateList = value;
				RaisePropertyChanged("OrderDateList");
			}
		}
		//订单查询日期
		private OrderInquiryDate _selectOrderDate;
		public OrderInquiryDate SelectOrderDate
		{
			get { return _selectOrderDate ?? (_selectOrderDate = new OrderInquiryDate()); }
			set
			{
				_selectOrderDate = value;
				RaisePropertyChanged("SelectOrderDate");
			}
		}
		
		#endregion

		///<summary>
		///打印明细账单
		///</summary>
		///<param name="selectOrders"></param>
		private static void PrintMXZD(OrderQueryModel selectOrders)
		{
			// The local setting chooses the layout. PrintBTD prints a team summary built from the
			// order. Any other value prints a detail bill, team-wide for a main order and for the
			// single order otherwise.
			var printType = LocalConfigProperties.GetLocalSettingCustomizedListType();

			if (printType.Equals("PrintBTD"))//定制“团队账务标夹”
			{
				var model = CommonSummaryBill.GetTeamSummary(selectOrders);//添加数据源
				model.InvoiceName = "旅客退房结账单";
				model.DocName = "SummaryByBusinessDoc";
				CommonPrintNew.Print(model, new SummarizingRendererNew());
			}
			else
			{
				DetailBillPrintModelS modelNew;
				if (selectOrders._main_mark == "1")//如果为中心主单则打印团队所有账务
				{
					modelNew = HotelConnect.GetBillDetailsDataSourceByFJ(selectOrders._rela_code, User.GetUser()._hotel_code, "TEAMMXZD", selectOrders._order_no, 1);
				}
				else
				{
					modelNew = HotelConnect.GetBillDetailsDataSourceByFJ(selectOrders._rela_code, User.GetUser()._hotel_code, "MXZD", selectOrders._order_no, 1);
				}
				CommonPrintNew.Print(modelNew, new DetailBillRendererNew());
			}
		}
		
		#region 打印单据
		/// <summary>
		/// 打印单据
		/// </summary>
		public DelegateCommand<object> PrintBillCommand
		{
			// A new command is created on every read, and CanExecPrintBill always allows it.
			get { return new DelegateCommand<object>(ExecPrintBill, CanExecPrintBill); }
		}

		private void ExecPrintBill(object o)
		{
			// o is expected to be an Accounts row. The voucher is chosen by the prefix of
			// _business_type, and rows matching none of the three prefix groups print nothing.
			var model = o as Accounts;
			// 打印账务单据
			// 如果是预授权流水
			if (model._business_type.StartsWith("YW-JS-YJ"))
			{
				// 打印押金单
				var order = new DepositPrintModelS();
				order = HotelConnect.GetDepositPrintDataSource(model._id.ToString(), User.GetUser()._hotel_code, true);
				// The transaction id is shown only for these two payment names; for any other
				// payment it is hidden.
				if (model.PayName == "微信" || model.PayName == "支付宝")
				{
					order.TransactionId = model._custom_acc_no;
					order.TransactionVisibility = Visibility.Visible;
				}
				else
				{
					order.TransactionVisibility = Visibility.Hidden;
				}
				// The deposit voucher prints only when Deposit1 is non-empty. The printed amount
				// is Deposit1 followed by GetCnString's text for the same value.
				if (!string.IsNullOrEmpty(order.Deposit1))
				{
					order.Deposit = order.Deposit1 + MoneyToString.GetCnString(order.Deposit1);
					order.IsPintDescribe="押金单";
					order.InvoiceName= "押金单";
					order.DataID = new List<string> {order.OrderNo}.ToArray();
					CommonPrintNew.Print(order, new DepositRenderer());
				}
			}
			else if (model._business_type.StartsWith("YW-JS-SK-WXinPay") || model._business_type.StartsWith("YW-JS-SK-AliPay"))
			{
				//打印收银单
				var order = HotelConnect.GetCollectionDataSource(model._no, User.GetUser()._hotel_code, null, 2, true);
				order.TransactionId = model._custom_acc_no;
				order.Money = model._money + MoneyToString.GetCnString(model._money.ToString());
				order.PayWay = model._business_detail;
				CommonPrintNew.Print(order, new CollectionRenderer());
			}
			else if (model._business_type.StartsWith("YW-JS-TK-WeChatPay") || model._business_type.StartsWith("YW-JS-TK-AliPay"))
			{
				//打印退款单
				var order = HotelConnect.GetRefundDataSource(model._no, User.GetUser()._hotel_code, null, 2, model._rich_id.Value, true);
				order.RefundId = model._custom_acc_no;
				order.Money = model._money + MoneyToString.GetCnString(model._money.ToString());
				order.PayWay = model._business_detail;
				CommonPrintNew.Print(order, new RefundRenderer());
			}
		}

		private bool CanExecPrintBill(object o)
		{
			return true;
		}
		#endregion
		
		//账单打印按钮使能
		private bool _PrintBillEnabled;
		public bool PrintBillEnabled
		{
			get { return _PrintBillEnabled; }
			set
			{
				_PrintBillEnabled = value;
				RaisePropertyChanged("PrintBillEnabled");
			}
		}
		
		#region 导出Excel
		public DelegateCommand<object> ExportCommand
		{
			get { return new DelegateCommand<object>(ExecExport, CanExecExport); }
		}

		private bool CanExecExport(object o)
		{
			return true;
		}

		private void ExecExport(object o)
		{
			ExportData();
		}
		/// <summary>
		/// When SetSavePath returns false, nothing is queried or written.
		/// </summary>
		void ExportData()
		{

			var export = new ExportToExcelByNPOI<OrderQueryModel, List<OrderQueryModel>>();
			bool b = export.SetSavePath("订单查询");

			if (b)
			{
				export.dataToExport = CreateExportDataSoure();
				export.customExportData = CreateDic();
				export.GenerateExcel(DataTransformFunc);
			}
		}
		
		/// <summary>
		/// Passed to GenerateExcel as the per-cell transform, and returns every value unchanged.
		/// </summary>
		private object DataTransformFunc(string name, object value)
		{
			object res = null;
			res = value;
		    return res;
		}

		/// <summary>
		/// Keys are property paths on OrderQueryModel, including nested UOrder members, and values
		/// are the column headers.
		/// </summary>
		private Dictionary<string, string> CreateDic()
		{
			return new Dictionary<string, string> {
                { "UOrder._check_in_time", "入住" },
                {"ShowOutTime", "离店"},
                { "UOrder._room_no", "房号" },
                { "UOrder._name", "姓名" },
                { "UOrder._cred_no", "证件号" },
                { "Tele", "电话" },
                { "UOrder._address", "地址" },
                { "UOrder.GuestSource", "客户" },
                { "UOrder.StandardName", "入住标准" },
                { "UOrder._price", "房价" },
                { "UOrder.ConsumeTotalMoney", "总消费" },
                { "UOrder._third_order_no", "OTA订单号" },
                { "Invoicname", "结账状态" },
            };
		}
		
		List<OrderQueryModel> CreateExportDataSoure()
		{
			// Re-runs the last search's filter uo without a PageUtil, unlike the paged call in
			// QueryBySelectOrderList. The export therefore does not receive the page index or size
			// shown on screen.
			var queryData = UserConnect.QueryAllTUOrderRelaPage(uo);
			return queryData.List.ToList();
		}
		#endregion
	}
}
