/*
 * Drives the accounts window for one booking relation. The constructor takes the room state, keeps
 * its relation code and order number, calls Refresh to build the order list and pick a selection,
 * and then loads the guest photo for that selection. Refresh reads the group mark from the
 * relation. For a team it also fills in team details and adds summary rows ahead of the real
 * orders, which are sorted by room number. HandleNM acts on the balanced or unbalanced result by
 * checking out a guest or the whole team, or by refreshing. Batch checkout runs HandleNMT on a
 * BackgroundWorker, passing the rooms through ResultList and setting isFlag, which Refresh reads
 * when choosing the selection.
 */
using System.ObjectExtensions;
namespace Reception.ViewModel
{
	#region using

	using System;
	using System.Collections.Generic;
	using System.Linq;

	using Common;
	using Common.ViewModelBase;
	using Model;
	using Model.AutoChargingService;
	using Model.HotelModels;
	using Model.HotelService;
	using Model.ServiceConnect;
	using Model.UserModels;
	using Model.UserService;
	using Model.BaseInfoService;
	using System.Collections.ObjectModel;

	using Reception.View;
	using System.Windows;
	using Telerik.Windows.Controls;

	using Model.RoomService;
	using System.ComponentModel;
	using System.Windows.Media.Imaging;
	using System.IO;
	using Telerik.Windows.Controls.Primitives;
	#endregion
	/// <summary>
	/// 账务处理的入口
	/// GroupMark的取值为1.单间，2.团队
	/// GroupMark在此赋值为全局变量，因为整个计价计费及结单、结团过程中，都要用到它
	/// 整个RELA_CODE,也在此定义为全局变量
	/// </summary>
	#region 账务处理视图模型
	public partial class AccountsProcessVm : BaseViewModel
	{
		#region 定义

		private string reCode;   //把关系码定义成一个全局变量
		/// <summary>
		/// Order number from the room state. Refresh falls back to it when the current selection
		/// has neither an order number nor a name.
		/// </summary>
		private string selectedOrderNo;
		/// <summary>
		/// Set from the first relation row on each Refresh: "1" for a single booking, "2" for a
		/// team. HandleNM reads the group mark from the selected order instead.
		/// </summary>
		public string groupMark; //单间或团队标识
		private AccountsOrder selectedItemDg;
		private bool isFlag;//批量退房专用
		/// <summary>
		/// Rooms handed from OnBatchCheckClick to the worker thread. HandleNMT may remove entries
		/// from this same list.
		/// </summary>
		private List<CheckOutRoomModel> ResultList;//批量退房专用
		public long? id;//酒店ID
		private TeamInfo _TeamInfo;
		#endregion
		#region Ctor 构造函数
		private bool _IsVisibleofIsMalePay;
		private string _BusyContent;
		private bool _IsBusy;
		private ObservableCollection<AccountsOrder> _accountsOrdersList;
		private AccountsOrder _accountsOrders;
		private ObservableCollection<Model.AutoChargingService.TUOrder> _tuOrdersList;
		private ObservableCollection<Accounts> _orithAccounts;
		private ObservableCollection<Accounts> _thAccounts;
		private Accounts _selectAccounts;
		private ObservableCollection<Accounts> _thAccountsYe;
		private RoomMaxStateModel _maxstatemodel;
		private THAccounts _addHAccounts;
		private BitmapImage guestImage;
		/// <summary>
		/// 获取一切账务处理所需要的数据
		/// </summary>
		/// <param name="maxmodel"></param>
		public AccountsProcessVm(RoomMaxStateModel maxmodel)
		{
			// The relation code and order number are taken here before Refresh runs, because
			// Refresh queries every relation row and order by reCode.
			MaxStateModel = maxmodel;
			AccountsOrders = null;
			AccountsOrdersList.Clear();
			reCode = maxmodel._rela_code;
			selectedOrderNo = maxmodel._order_no;
			Refresh();
			ShowImage(AccountsOrders);
		}

		private void ShowImage(AccountsOrder item)
		{
			// The photo is only looked up for a real order with a non-null _account_to. The guest
			// is found by archive number, and the first match's id keys the blob search.
			if (!string.IsNullOrWhiteSpace(item._order_no))
			{
				if ((int?)item._account_to != null)
				{
					var result = UserConnect.SearchUGuest(new TUGuest()
					{
						_archives_no = item._archives_no
					});
					if (result.Count > 0)
					{
						byte[] bt = HotelConnect.SearchBlobFile("t_u_guest", result.First()._id.Value, "宾客相片");
						if (bt != null)
						{
							// The blob bytes become a BitmapImage through BeginInit/EndInit with a
							// stream source. The image is assigned to GuestImage only when the
							// blob search returns data.
							MemoryStream ms = new MemoryStream(bt);
							ms.Seek(0, SeekOrigin.Begin);
							var aa = new BitmapImage();
							aa.BeginInit();
							aa.StreamSource = ms.Copy();
							aa.EndInit();
							GuestImage = aa;
							ms.Close();
						}
					}
				}
			}
		}

		#endregion

		#region 忙指示

		#endregion

		#region 账务处理主界面
		private bool? _IsAllChecked = false;//全选CheckBox
		private ObservableCollection<Accounts> _SelectedAccountsItems = new ObservableCollection<Accounts>();
		private Visibility _isTeam = Visibility.Collapsed;
		private Visibility _GfeVisibility = Visibility.Collapsed;
		private decimal? removeMoney = 0;
		private Visibility _is_room = Visibility.Collapsed;
		private Visibility _is_team_acc = Visibility.Collapsed;
		private Visibility _is_all = Visibility.Collapsed;
		#endregion

		#region 异常账处理

		private string _RoomPriceTip;
		private string _RoomPriceInfo;

		/// <summary>
		/// 异常账界面
		/// </summary>
		private Visibility _YsqVisibility;

		#endregion

		#region GfeVisibility

		#region 按钮权限可视


		#region CheckBox 默认设置

		/// <summary>
		/// 批量退房择项CheckBox取消全部勾选
		/// </summary>
		private bool _is_check_one;

		/// <summary>
		/// 账务转移CheckBox取消全部勾选
		/// </summary>
		private bool _is_check_two;

		/// <summary>
		/// 挂账处理CheckBox取消全部勾选
		/// </summary>
		private bool _is_check_three;

		/// <summary>
		/// 挂账处理CheckBox取消全部勾选
		/// </summary>
		private bool _is_check_four;
		/// <summary>
		/// 账务转移CheckBox取消全部勾选
		/// </summary>
		private bool _is_check_five;
		#endregion

		#region 账面基本信息

		private string _teamacc;
		private string _roomoutacc;
		private string _roominacc;
		private string _payin;
		private string _payout;
		private int _teamaccnum;
		private int _roomoutaccnum;
		private int _roominaccnum;
		private int _payoutnum;
		private int _payinnum;

		#endregion
		#endregion
		#region 宾线关系

		private PageUtil _pageUtil;

		#endregion
		#endregion

		#region 方法处理
		#region 批量退房
		/// <summary>
		/// 批量退房
		/// </summary>
		/// <param name="obj"></param>
		private void HandleNMT(List<CheckOutRoomModel> obj)
		{
			// Counts rows whose order Ff is zero or negative. Rows with a null Ff are never
			// counted, since a lifted comparison with null is false.
			int count = obj.Where(cc => cc.AccOrder.Ff <= 0 && cc.AccOrder.Ff != null).Count();
			if (count > 0)
			{
				// Without the TSQX0021 authority, those rows are dropped from the list in place.
				// The index steps back after each RemoveAt so the row that slid down is not
				// skipped. Example: Ff of [5, -2, null, 0] leaves [5, null].
				if (!User.VerifyAuthority(Constants.TSQX0021))
				{
					for (int i = 0; i < obj.Count; i++)
					{
						if (obj[i].AccOrder.Ff <= 0 && obj[i].AccOrder.Ff != null)
						{
							obj.RemoveAt(i);
							i--;
						}
					}
				}
			}
			var arow = new List<AccountsOrder>();
			foreach (var c in obj)
			{
				arow.Add(c.AccOrder);
			}
			// CheckOut runs only when at least one room remains. isFlag is set first so that
			// Refresh picks the first real order for the new selection.
			if (arow.Count > 0)
			{
				isFlag = true;
				CheckOut(arow);
			}
		}

		public void OnBatchCheckClick(List<CheckOutRoomModel> obj)
		{
			ResultList = obj;
			// IsBusy is raised on the calling thread before the worker starts. The completed
			// handler lowers it again whether the work succeeded or failed.
			IsBusy = true;
			var _backgroundWorker = new BackgroundWorker();
			_backgroundWorker.DoWork += OnBackgroundWorkerDoWorkCheckOut;
			_backgroundWorker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompletedCheckOut;
			_backgroundWorker.RunWorkerAsync();
		}

		private void OnBackgroundWorkerRunWorkerCompletedCheckOut(object sender,
																  RunWorkerCompletedEventArgs e)
		{
			var _backgroundWorker = sender as BackgroundWorker;
			// The handlers are detached so that the worker object holds no reference back to this
			// view model.
			_backgroundWorker.DoWork -= OnBackgroundWorkerDoWorkCheckOut;
			_backgroundWorker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompletedCheckOut;
			IsBusy = false;
			if (e.Error != null)
			{
				// BackgroundWorker stores an exception from DoWork in e.Error. Rethrowing it here
				// surfaces the failure on the thread that receives the completed event.
				throw e.Error;
			}
		}

		private void OnBackgroundWorkerDoWorkCheckOut(object sender, DoWorkEventArgs e)
		{
			// Runs on the worker thread. Work that touches the bound order list inside Refresh
			// goes through the dispatcher.
			BusyContent = "亲，拼命批量退房中，请稍候......";
			HandleNMT(ResultList);
		}


		#endregion

		#region 账务处理按钮处理CheckOut结账等
		/// <summary>
		/// 账务处理按钮处理
		/// </summary>
		/// <param name="obj"></param>
		public void HandleNM(string obj)
		{
			switch (obj)
			{
				// For a team, a count of exactly one relation row with in_state "3" means this is
				// the last guest, so the whole team is closed. Any other count checks out only the
				// selected guest.
				case "账务已平":
					if (AccountsOrders.GroupMark == "2")
					{
						var teamInfo = UserConnect.SearchUOrderRela(
										new TUOrderRela { _rela_code = reCode, _in_state = "3" });
						if (teamInfo.Count == 1)
						{
							//最后一个宾客的退房处理
							CheckOutTeam();//团队结团，
						}
						else
						{
							//非最后一个宾客的退房处理
							CheckOut(null);
						}
					}
					else if (AccountsOrders.GroupMark == "1")
					{
						var check = UserConnect.SearchUOrderRela(
										new TUOrderRela { _rela_code = reCode, _in_state = "3" });
						// For a single booking the guest is checked out while any such row is left,
						// whether it is the last guest or not, as for a team. Otherwise nothing is
						// done.
						if (check.Count >= 1)
						{
							//宾客的退房处理
							CheckOut(null);
						}
					}
					else
					{
						//非最后一个宾客的退房处理
						CheckOut(null);
					}
					break;
				// An unbalanced account only reloads the order list and selection. Any other
				// command string does nothing.
				case "账务未平":
					Refresh();
					break;
				default:
					{
						break;
					}
			}
		}
		#endregion

		#region 账务结单刷新
		public void Refresh()
		{
			try
			{
				var orderNo = AccountsOrders._order_no;
				// When the selection has neither an order number nor a name, the order number from
				// the room state is used to find the row to reselect.
				if (orderNo == null && AccountsOrders._name == null)
				{
					orderNo = selectedOrderNo;
				}
				var orderlist = new ObservableCollection<AccountsOrder>();
				//gfe 计价计费默认选中操作对象
				groupMark = UserConnect.SearchUOrderRela(
										new TUOrderRela { _rela_code = reCode }).FirstOrDefault()._group_mark;
				// A single booking gets one "全部订单" summary row at index 0, ahead of the orders.
				if (groupMark == "1")
				{
					orderlist.Add(new AccountsOrder
					{
						_room_no = "",
						_name = "全部订单",
						RelaCode = reCode,
						GroupMark = "1",
					});
				}
				else if (groupMark == "2")
				{
					var model = UserConnect.SearchUTeam(
						new TUTeam { _rela_code = reCode }).FirstOrDefault();
					InitTeamInfo(model);//团队账务界面左上方信息初始化
					GfeVisibility = Visibility.Visible;
					YsqVisibility = Visibility.Collapsed;
					IsVisibleofIsMalePay = true;
					orderlist.Add(new AccountsOrder
					{
						_room_no = "",
						_name = "全部订单",
						RelaCode = reCode,
						GroupMark = "2",
						GroupName = model._name,
					});
					// The team total row uses the relation code as its order number. The
					// intermediary name, unit name and member card are each looked up only when
					// the market type matches that kind; otherwise they stay null.
					orderlist.Add(new AccountsOrder
					{
						_order_no = reCode,
						_room_no = "",
						_name = "团队总账务",
						RelaCode = reCode,
						CustomAccNo = reCode,
						GroupMark = "2",
						GroupName = model._team_name,
						NoforTeam = model._rela_code,
						MaleCode = model._male_code,
						_hotelcode = model._hotelcode,
						_member_acc_no = model._menber_no,
						_check_in_time = model._in_time,
						_due_check_out_time = model._out_time,
						_unit_acc_no = model._unit_acc_no,
						_medi_code = model._unit_acc_no,
						_market_type = model._market_type,
						MediName = model._market_type == Constants.KYZJ
						? UserConnect.SearchUMedi(new TUMedi
						{
							_medi_code = model._unit_acc_no
						}).FirstOrDefault()._medi_name : null,
						Uname = model._market_type == Constants.KYDW
						? UserConnect.SearchUProtocolUnit(new TUProtocolUnit
						{
							_archives_no = model._unit_acc_no
						}).FirstOrDefault()._name : null,
						CardNo = model._market_type == Constants.KYHY
						? UserConnect.SearchUMember(new TUMember
						{
							_acc_no = model._menber_no
						}).FirstOrDefault()._card_no : null,
						MainMark = "1"
					});
					// The standard name for the team total row comes from a different table for
					// each standard type. Any type other than "1", "2" or "3" leaves it unset.
					switch (model._standard_type)
					{
						case "1"://2014.08.08  这里的标准字典表集合中包含了小时房的格式。
							orderlist[orderlist.Count - 1].StandardName =
									HotelConnect.SearchHStandard(
										new THStandard { _standard_code = model._standard }).FirstOrDefault()._standard_name;
							break;
						case "2"://2014.08.08  虽然和上面一样是标准类型，但是由于这里是小时房，用不同的RoomConnect才能表达小时房
							orderlist[orderlist.Count - 1].StandardName =
										RoomConnect.SearchRHourRoom(
										new TRHourRoom { _z_code = model._standard }).FirstOrDefault()._z_name;
							break;
						case "3":
							orderlist[orderlist.Count - 1].StandardName =
										RoomConnect.SearchRSpecialRoom(
										new TRSpecialRoom { _plan_code = model._standard }).FirstOrDefault()._planname;
							break;
					}
				}

				var fg = new Model.UserService.TUOrder();

				fg._rela_code = reCode;
				// Real orders for the relation are appended after the summary rows, sorted by room
				// number.
				var ao = UserConnect.QueryUOrder(fg).OrderBy(x => x._room_no);
				if (ao.Count() > 0)
				{
					foreach (var a in ao)
					{
						orderlist.Add(a);
					}
				}

				//选中的索引 退过房的下一行开始
				var IsOut = AccountsOrders.IsOut;
				var index = AccountsOrdersList.IndexOf(AccountsOrders);
				// The bound collection is cleared and replaced on the UI thread because this method
				// can also run from the batch checkout worker.
				System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						AccountsOrdersList.Clear();
						AccountsOrdersList = orderlist;
					}));
				if (groupMark == "1")
				{
					if (isFlag)
					{
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							AccountsOrders = AccountsOrdersList.Where(x => x._name != "全部订单").FirstOrDefault();
						}));
					}
					else
					{
						if (IsOut)
						{
							// For a checked-out row the same index is reused, or the one before it
							// if the list shrank. Example: row 3 selected in an old 4-row list,
							// new list of 3 rows, so index 3 becomes 2.
							var resrow = index >= orderlist.Count ? index - 1 : index;
							{
								AccountsOrders = orderlist[resrow];
							}
						}
						else
						{
							AccountsOrders = orderlist.Where(o => o._order_no == orderNo).FirstOrDefault();
							// If no row matches the order number, or the match is the summary row
							// with a null order number, the first order after the summary row is
							// chosen. This happens only when the list has more than one row.
							if ((AccountsOrders == null || AccountsOrders._order_no == null) && orderlist.Count != 1)
							{
								AccountsOrders = orderlist[1];
							}
						}
					}
				}
				else if (groupMark == "2")
				{
					if (isFlag)
					{
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							// The "全部订单" row comes first in the team list, so this picks that
							// summary row.
							AccountsOrders = AccountsOrdersList.Where(x => x._name != "团队总账务").FirstOrDefault();
						}));
					}
					else
					{
						if (IsOut)
						{
							var resrow = index >= orderlist.Count ? index - 1 : index;
							AccountsOrders = orderlist[resrow];
						}
						else
						{
							// Unlike the single booking, a team gets no fallback, so the selection
							// is null when no row matches.
							AccountsOrders = orderlist.Where(o => o._order_no == orderNo).FirstOrDefault();
						}
					}

				}
				else
				{
					// An unknown group mark adds no summary rows, so this is the first order by
					// room number, or null when there are none.
					AccountsOrders = orderlist.FirstOrDefault();
				}

			}
			catch (Exception ex)
			{
				/*业务查询错误\*/
				throw;
			}
		}

		private void InitTeamInfo(TUTeam teamInfo)
		{
			var model = new TeamInfo();
			model.TeamName = teamInfo._team_name;
			// The male payment name comes from the first model row matching the team's male code.
			// The result is published through TeamInformation for the team header.
			model.MalePayType = UserConnect.SearchUMaleModel(
				new TUMaleModel { _code = teamInfo._male_code }).FirstOrDefault()._name;
			model.Customer = GetCustomer(teamInfo);
			model.CustomerSource = GetCustomerSource(teamInfo);
			model.Channel = teamInfo._market_type;
			model.MaleCode = teamInfo._male_code;
			TeamInformation = model;
		}

		private string GetCustomerSource(TUTeam teamInfo)
		{
			var marketType = string.Empty;
			// Maps channel codes "1" to "4" to the customer-source constants. Any other code gives
			// an empty string.
			switch (teamInfo._channel)
			{
				case "1":
					marketType = Constants.KYHY;
					break;
				case "2":
					marketType = Constants.KYDW;
					break;
				case "3":
					marketType = Constants.KYZJ;
					break;
				case "4":
					marketType = Constants.KYSK;
					break;
			}
			return marketType;
		}

		private string GetCustomer(TUTeam teamInfo)
		{
			var marketType = string.Empty;
			// Joins the market type text with the member, unit or intermediary name found by the
			// team's account number. "散客" needs no lookup, and other values give an empty string.
			switch (teamInfo._market_type)
			{
				case "会员":
					marketType = teamInfo._market_type + " " + UserConnect.SearchUMember(new TUMember { _acc_no = teamInfo._menber_no }).FirstOrDefault()._name;
					break;
				case "单位":
					marketType = teamInfo._market_type + " " + UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = teamInfo._unit_acc_no }).FirstOrDefault()._name;
					break;
				case "中介":
					marketType = teamInfo._market_type + " " + UserConnect.SearchUMedi(new TUMedi { _medi_code = teamInfo._unit_acc_no }).FirstOrDefault()._medi_name;
					break;
				case "散客":
					marketType = teamInfo._market_type;
					break;
			}
			return marketType;
		}
		#endregion
		#endregion
	}
	#endregion
}
