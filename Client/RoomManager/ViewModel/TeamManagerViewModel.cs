/*
 * Backs the team (group booking) management screen of the room manager client. Refresh builds a
 * TUTeam query from the bound filter fields through GetQueryCondition, fetches one page of teams
 * and wraps each row in a TeamBusModel for _TeamList. RefreshTeamDetails and RefreshAccounts then
 * fill a chosen team's order relations, room-price plans and account lines from the user and hotel
 * services. The export command reuses the same query condition without paging and writes an Excel
 * sheet. The two print commands build a detailed bill or a grouped summary bill for
 * _SelectTeamItem. GetSelectedAccoutsBalance is the shared totalling routine that turns account
 * lines into consumption, receipt and balance figures.
 */
using Common.AppLog;
using Common.CommBusiness;
using Common.Event;
using Common.Utils;
using CommonControl;
using GalaSoft.MvvmLight.Threading;
using GrapeCity.ActiveReports;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using MsgPush;
using Common;
using Common.ViewModelBase;
using Common.Wcf;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using RoomManager.Bussiness;
using RoomManager.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// View model for the team list, its filters, the detail and account panels, export and bill
    /// printing; property setters raise change notifications through BaseViewModel.
    /// </summary>
    public class TeamManagerViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private IUnityContainer _unity;
        private IRegionManager _region;
        /// <summary>
        /// Sets the screen title and keeps the injected container and region manager; no data is
        /// loaded here, so Refresh must be called before the list shows anything.
        /// </summary>
        public TeamManagerViewModel(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "团队管理";
            this._unity = unity;
            this._region = region;
        }
        #region InterfaceMethod
        /// <summary>
        /// DataRefresh
        /// </summary>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        public void Refresh(int pageindex, int pagesize)
        {
            // IsBusy is set before the load starts and cleared only by the completion delegate, so
            // the busy indicator spans the whole query.
            IsBusy = true;
            // The first delegate does the query and list building; the second runs after it and
            // only clears the busy flag.
            AsyncLoadData dynamicData = new AsyncLoadData();
            dynamicData.LoadData(() =>
            {
                // The old rows are dropped first, so a query that returns no teams leaves an empty
                // list rather than the previous page.
                _TeamList.Clear();
                // Rebuilds the shared team field from the current filter values, so the search
                // always uses what the user last entered.
                this.GetQueryCondition();
                // Page holds the whole paging result, including the row list that is wrapped
                // below.
                this.Page = UserConnect.SearchUTeamPage(team, new PageUtil
                {
                    _pageIndex = pageindex,
                    _pagesize = pagesize
                });
                // When the page is empty nothing is assigned, and _TeamList stays the cleared
                // collection from above.
                if (Page.List.Count > 0)
                {
                    var temporary = new ObservableCollection<TeamBusModel>();
                    foreach (var item in Page.List)
                    {
                        TeamBusModel model = new TeamBusModel()
                        {
                            _uTeam = item
                        };
                        temporary.Add(model);
                    }
                    // The rows are collected in a new collection and swapped in with one
                    // assignment, so the bound list is replaced through a single change
                    // notification instead of one per row.
                    _TeamList = temporary;
                }
            }, () =>
            {
                // Runs after the load delegate, so the indicator turns off only when the list is
                // ready.
                IsBusy = false;
            });
        }

        /// <summary>
        /// Get the query condition from UI
        /// </summary>
        private void GetQueryCondition()
        {
            // Every query is limited to group records (_isgroup = 1) and filtered by name and by
            // the check-in and check-out times from the bound fields; null values are passed
            // through unchanged.
            team = new TUTeam()
            {
                _team_name = this._TeamName,
                _in_time = _StratTime,
                _out_time = _EndTime,
                _isgroup = 1
            };
            // A null selection, or the first list entry Constants.TEAM, leaves _in_state unset, so
            // teams of every state match.
            if (_TeamStateItem != null)
            {
                if (!_TeamStateItem.Equals(Constants.TEAM))
                {
                    // Constants.TEAM1 maps to state "3" and Constants.TEAM2 to state "4"; any
                    // other text also leaves the state filter empty.
                    if (_TeamStateItem.Equals(Constants.TEAM1))
                    {
                        team._in_state = "3";
                    }
                    else if (_TeamStateItem.Equals(Constants.TEAM2))
                    {
                        team._in_state = "4";
                    }
                }
            }
        }

        /// <summary>
        /// 刷新具体单据页面
        /// </summary>
        /// <param name="model"></param>
        public void RefreshTeamDetails(TeamBusModel model)
        {
            // The previous team's relations are cleared before the list is replaced by a fresh
            // query.
            if (model._OrderRela != null)
            {
                model._OrderRela.Clear();
            }
            // Loads every order relation that shares the team's _rela_code; the null second
            // argument means no PageUtil is passed.
            model._OrderRela = UserConnect.QueryUOrderRelaPage(new TUOrderRela()
            { _rela_code = model._uTeam._rela_code }, null).List;
            // Removes the main order (_main_mark "1") and relations with invoice state "2". The
            // loop walks a ToList copy, so removing from _OrderRela does not disturb the
            // enumeration.
            model._OrderRela.ToList().ForEach(item =>
            {
                if (item._main_mark == "1" || item._invoic_state == "2")
                {
                    model._OrderRela.Remove(item);
                }
            });
            // For each remaining order, the standard's display name and the room-price plan
            // choices are filled in.
            foreach (var item in model._OrderRela)
            {
                // The order's _standard_type picks the list to search: 1 normal, 2 hourly, 3
                // preferential. The code searched for is the team's _standard, not one stored on
                // the order, and when nothing matches StandardName is left as it was.
                if (item.UOrder._standard_type == 1)
                {
                    CheckInStandard normalCheckInStandard = this.NormalStandardObc.FirstOrDefault(n => n.StandardCode == model._uTeam._standard);
                    if (normalCheckInStandard != null)
                    {
                        item.UOrder.StandardName = normalCheckInStandard.StandardName;
                    }
                }
                else if (item.UOrder._standard_type == 2)
                {
                    // Each read of HourStandardObc runs a new RoomConnect query, so this lookup
                    // queries the service once per hourly order.
                    CheckInStandard hourCheckInStandard = this.HourStandardObc.FirstOrDefault(p => p.StandardCode == model._uTeam._standard);
                    if (hourCheckInStandard != null)
                    {
                        item.UOrder.StandardName = hourCheckInStandard.StandardName;
                    }
                }
                else if (item.UOrder._standard_type == 3)
                {
                    // PreferentialStandardObc is also rebuilt on every read, so each preferential
                    // order queries the room service again.
                    CheckInStandard preferentialCheckInStandard = this.PreferentialStandardObc.FirstOrDefault(h => h.StandardCode == model._uTeam._standard);
                    if (preferentialCheckInStandard != null)
                    {
                        item.UOrder.StandardName = preferentialCheckInStandard.StandardName;
                    }
                }
                // The first non-blank of member account, unit account and intermediary code picks
                // the default plan (FJFAHY, FJFADW or FJFAZJ); with none of them FJFASK is used,
                // and FJFASGFJ is always added as the second choice.
                if (!string.IsNullOrWhiteSpace(item.UOrder._member_acc_no))
                {
                    item.HousePlanObc.Clear();
                    item.HousePlanObc.Add(Constants.FJFAHY);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    // _is_handprice == 1 selects the last entry (FJFASGFJ); any other value
                    // selects the default plan in first place. For example, a member order with
                    // _is_handprice 0 gets FJFAHY.
                    item.SelectHousePlan = item.UOrder._is_handprice == 1 ? item.HousePlanObc.Last() : item.HousePlanObc.First();
                }
                else if (!string.IsNullOrWhiteSpace(item.UOrder._unit_acc_no))
                {
                    item.HousePlanObc.Clear();
                    item.HousePlanObc.Add(Constants.FJFADW);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    item.SelectHousePlan = item.UOrder._is_handprice == 1 ? item.HousePlanObc.Last() : item.HousePlanObc.First();
                }
                else if (!string.IsNullOrWhiteSpace(item.UOrder._medi_code))
                {
                    item.HousePlanObc.Clear();
                    item.HousePlanObc.Add(Constants.FJFAZJ);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    item.SelectHousePlan = item.UOrder._is_handprice == 1 ? item.HousePlanObc.Last() : item.HousePlanObc.First();
                }
                else
                {
                    // Fallback for orders without member, unit or intermediary links.
                    item.HousePlanObc.Clear();
                    item.HousePlanObc.Add(Constants.FJFASK);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    item.SelectHousePlan = item.UOrder._is_handprice == 1 ? item.HousePlanObc.Last() : item.HousePlanObc.First();
                }
            }
       
            // The team's _standard_type is compared as a string ("1", "2", "3"), while the orders
            // use an integer; only the flag for the matching type is set to true, and the others
            // are left as they were.
            if (model._uTeam._standard_type.Equals("1"))
            {
                model.NormalStandard = true;
            }
            else if (model._uTeam._standard_type.Equals("2"))
            {
                model.HourStandard = true;
            }
            else if (model._uTeam._standard_type.Equals("3"))
            {
                model.PreferentialStandard = true;
            }
            // Copies the team's market type into the model's selected market type.
            model.SelectMarketType = model._uTeam._market_type;
        }
        /// <summary>
        /// Replaces the contents of model.Actouns with the team's account lines and their balances,
        /// looked up by _rela_code.
        /// </summary>
        public void RefreshAccounts(TeamBusModel model)
        {
            model.Actouns.Clear();
            var accounts = HotelConnect.SearchHAccountsAndBalance(new THAccounts() { _rela_code = model._uTeam._rela_code }, "#").List;
            // The settlement list is fetched once, outside the loop, and used as a code-to-name
            // table for all accounts.
            var settlements = HotelConnect.SearchHSettlement(new THSettlement());
            foreach (var item in accounts)
            {
                // The account's _business_type code is overwritten in place with the settlement's
                // name, so after this call these account objects hold names, not codes.
                item._business_type = settlements.FirstOrDefault(x => x._code == item._business_type)._name;
                model.Actouns.Add(item);
            }
        }
        #endregion
        #region DataBinding
        /// <summary>
        /// Last query condition built by GetQueryCondition; Refresh and CreateExportDataSoure both
        /// read it right after rebuilding it.
        /// </summary>
        private TUTeam team;
        private ObservableCollection<OrderRelaModel> _OrderRela;
        private TeamBusModel _teammodel;
        private DateTime? _starttime;
        private DateTime? _endtime;
        private string _teamname;
        private ObservableCollection<TeamBusModel> _teamlist;
        private DataPage<TUTeamModel> _page;
        private TeamBusModel _selectteamitem;
        private ObservableCollection<string> _teamstatelist;
        private string _teamstateitem;
        private bool _checkinteam;
        private bool _checkoutteam;
        private bool _pendingteam;
        private ObservableCollection<CheckInStandard> _normalstandardobc;
        private ObservableCollection<CheckInStandard> _preferentialstandardobc;
        private ObservableCollection<CheckInStandard> _hourstandardobc;
        /// <summary>
        /// Lower bound of the check-in time filter, copied into _in_time of the query.
        /// </summary>
        public DateTime? _StratTime
        {
            get { return _starttime; }
            set { _starttime = value; RaisePropertyChanged("_StratTime"); }
        }
        public DateTime? _EndTime
        {
            get { return _endtime; }
            set { _endtime = value; RaisePropertyChanged("_EndTime"); }
        }
        public string _TeamName
        {
            get { return _teamname; }
            set { _teamname = value; RaisePropertyChanged("_TeamName"); }
        }
        /// <summary>
        /// Created on first read, so bindings never see null before the first Refresh.
        /// </summary>
        public ObservableCollection<TeamBusModel> _TeamList
        {
            get
            {
                if (_teamlist == null)
                {
                    _teamlist = new ObservableCollection<TeamBusModel>();
                }
                return _teamlist;
            }
            set
            {
                _teamlist = value;
                RaisePropertyChanged("_TeamList");
            }
        }

        /// <summary>
        /// Created on first read, so Page.List access in Refresh works even before any query.
        /// </summary>
        public DataPage<TUTeamModel> Page
        {
            get { return _page ?? (_page = new DataPage<TUTeamModel>()); }
            set { _page = value; RaisePropertyChanged("Page"); }
        }
        public TeamBusModel _SelectTeamItem
        {
            get { return _selectteamitem; }
            set { _selectteamitem = value; RaisePropertyChanged("_SelectTeamItem"); }
        }

        /// <summary>
        /// The three filter options are created once. Every read of this getter also sets
        /// _TeamStateItem back to the first entry, so any binding refresh of the list resets the
        /// state filter to Constants.TEAM.
        /// </summary>
        public ObservableCollection<string> _TeamStateList
        {
            get
            {
                if (_teamstatelist == null)
                {
                    _teamstatelist = new ObservableCollection<string>();
                    _teamstatelist.Add(Constants.TEAM);
                    _teamstatelist.Add(Constants.TEAM1);
                    _teamstatelist.Add(Constants.TEAM2);
                }
                // Raises a change notification for _TeamStateItem on every read.
                this._TeamStateItem = _teamstatelist.First();
                return _teamstatelist;
            }
            set
            {
                _teamstatelist = value;
                RaisePropertyChanged("_TeamStateList");
            }
        }

        public string _TeamStateItem
        {
            get { return _teamstateitem; }
            set
            {
                _teamstateitem = value;
                RaisePropertyChanged("_TeamStateItem");
            }
        }

        public bool _CkeckInTeam
        {
            get { return _checkinteam; }
            set { _checkinteam = value; RaisePropertyChanged("_InTeam"); }
        }
        public bool _CheckOutTeam
        {
            get { return _checkoutteam; }
            set { _checkoutteam = value; RaisePropertyChanged("_CheckOutTeam"); }
        }
        public bool _PendingTeam
        {
            get { return _pendingteam; }
            set { _pendingteam = value; RaisePropertyChanged("_PendingTeam"); }
        }

        /// <summary>
        /// Loaded from HotelConnect on first read and cached afterwards; StandardCode and
        /// StandardName feed the lookup in RefreshTeamDetails.
        /// </summary>
        public ObservableCollection<CheckInStandard> NormalStandardObc
        {
            get
            {
                // Only a null field triggers the load, so an assigned empty collection is kept and
                // not reloaded.
                if (_normalstandardobc == null)
                {
                    _normalstandardobc = new ObservableCollection<CheckInStandard>();
                    var thStandard = HotelConnect.SearchHStandard(new THStandard());
                    foreach (var item in thStandard)
                    {
                        CheckInStandard checkInStandard = new CheckInStandard()
                        {
                            StandardCode = item._standard_code,
                            StandardName = item._standard_name,
                            OutTime = item._out_time
                        };
                        _normalstandardobc.Add(checkInStandard);
                    }
                }
                return _normalstandardobc;
            }
            set
            {
                _normalstandardobc = value;
                RaisePropertyChanged("NormalStandardObc");
            }
        }
        /// <summary>
        /// Built from the special-room plans in RoomConnect; each plan's _plan_code and _planname
        /// become the standard's code and name.
        /// </summary>
        public ObservableCollection<CheckInStandard> PreferentialStandardObc
        {
            get
            {
                // The field is recreated on every read, so callers always get a fresh query result
                // and the getter raises no notification.
                _preferentialstandardobc = new ObservableCollection<CheckInStandard>();
                var specialRoom = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom());
                foreach (var item in specialRoom)
                {
                    CheckInStandard checkInStandard = new CheckInStandard()
                    {
                        StandardCode = item._plan_code,
                        StandardName = item._planname,
                        OutTime = item._out_time
                    };
                    _preferentialstandardobc.Add(checkInStandard);
                }
                return _preferentialstandardobc;
            }
            set
            {
                _preferentialstandardobc = value;
                RaisePropertyChanged("PreferentialStandardObc");
            }
        }
        /// <summary>
        /// Built from the hourly-room entries in RoomConnect; TimeLength is filled instead of
        /// OutTime.
        /// </summary>
        public ObservableCollection<CheckInStandard> HourStandardObc
        {
            get
            {
                // Like the preferential list, this is requeried on every read.
                _hourstandardobc = new ObservableCollection<CheckInStandard>();
                var trHourRoom = RoomConnect.SearchRHourRoom(new TRHourRoom());
                foreach (var item in trHourRoom)
                {
                    CheckInStandard checkInStandard = new CheckInStandard()
                    {
                        StandardCode = item._z_code,
                        StandardName = item._z_name,
                        TimeLength = item._time_length
                    };
                    _hourstandardobc.Add(checkInStandard);
                }
                return _hourstandardobc;
            }
            set
            {
                _hourstandardobc = value;
                RaisePropertyChanged("HourStandardObc");
            }
        }
        #endregion
        #region Comands
        /// <summary>
        /// 导出命令
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            // A new command object is returned on each read; execution is always allowed.
            get
            {
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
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
        /// 执行导出 
        /// </summary>
        private void ExportData()
        {
            // Generic exporter over TeamBusModel rows; the path strings in CreateDic pick the
            // columns.
            var utils = new ExportToExcelByNPOI<TeamBusModel, List<TeamBusModel>>();

            // SetSavePath returns false when no save path is obtained, and then nothing is queried
            // or written.
            bool isSuccess = utils.SetSavePath("团队管理");
            if (isSuccess)
            {
                // The data source is built only after a path is chosen, so the full query runs
                // only when an export will happen.
                utils.dataToExport = CreateExportDataSoure();
                utils.customExportData = CreateDic();
                // DataTransformFunc is applied to each cell value before it is written.
                utils.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// Returns every value unchanged; formatting is left to the exporter's defaults.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object val = null;
            val = value;
            return val;
        }

        /// <summary>
        /// Maps property paths on TeamBusModel to the Chinese column headers (team name, check-in
        /// time, leave time, customer, public pay); the order of entries is the intended column
        /// order.
        /// </summary>
        private Dictionary<string, string> CreateDic()
        {
            var dic = new Dictionary<string, string>
            {
                { "_uTeam._team_name","团名"},
                { "_uTeam._in_time","入住时间"},
                { "_uTeam._out_time","退团时间"},
                { "_uTeam._market_type","客户"},
                { "_uTeam.male_name","公付"},                

            };

            return dic;
        }

        /// <summary>
        /// 创建需要导出的数据源
        /// </summary>
        /// <returns></returns>
        private List<TeamBusModel> CreateExportDataSoure()
        {
            // Rebuilds the shared query from the current filters, so the export matches what the
            // screen is filtering on.
            this.GetQueryCondition();

            // Unlike Refresh, no PageUtil is passed, so the rows are not limited to the page
            // shown.
            var dataSoure = UserConnect.SearchUTeamPage(team, null).List.ToList();
            var result = new List<TeamBusModel>();
            if (dataSoure.Count > 0)
            {
                foreach (var item in dataSoure)
                {
                    TeamBusModel model = new TeamBusModel()
                    {
                        _uTeam = item
                    };
                    result.Add(model);
                }
            }
            return result;
        }
        /// <summary>
        /// （明细账单）打印命令
        /// </summary>
        public DelegateCommand BillPrintCommand
        {
            get
            {
                return new DelegateCommand(ExecBillPrint, CanExecBillPrint);
            }
        }
        private void ExecBillPrint()
        {
            PrintMXZD(this._SelectTeamItem);
        }
        private bool CanExecBillPrint() { return true; }

        /// <summary>
        /// Static: it works only from the passed team and the services, not from view-model state.
        /// </summary>
        private static void PrintMXZD(TeamBusModel teamBus)
        {
            // With no selected team, a message asks the user to select one and nothing is printed.
            if (teamBus == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未选中团队,请先选中要打印的团队!" });
                return;
            }

            var accounts = HotelConnect.SearchHAccountsAndBalance(new THAccounts()
            {
                _custom_acc_no = string.IsNullOrWhiteSpace(teamBus._uTeam._rela_code) ? null : teamBus._uTeam._rela_code,
                _no_for_team = teamBus._uTeam._rela_code
            }, "#").List.Where(x => x._business_type != "YW-JS-GZ-GFC").Where(y => y._business_type != "YW-JS-GZ-GFR" && y._business_type != "YW-JS-DJ-YSQ"
            && y._business_type != "YW-JS-DJ-YHK" && y._business_type != "YW-JS-DJ-WXinPay" && y._business_type != "YW-JS-DJ-AliPay" && y._business_type != "YW-JS-DJ-XJ").ToList();

            // The detail bill data comes from the hotel service, keyed by the team's _rela_code
            // with the "TEAMMXZD" report type and the current user's hotel code, and is printed
            // with the detail renderer.
            var bills = HotelConnect.GetBillDetailsDataSourceByFJ(teamBus._uTeam._rela_code, Common.User.GetUser()._hotel_code, "TEAMMXZD", teamBus._uTeam._rela_code, 1);
            PrintDocument.CommonPrintNew.Print(bills, new DetailBillRendererNew());
        }
        /// <summary>
        /// （团队汇总）打印命令
        /// </summary>
        public DelegateCommand HZBillPrintCommand
        {
            get
            {
                return new DelegateCommand(ExecHZBillPrint, CanExecHZBillPrint);
            }
        }
        private void ExecHZBillPrint()
        {
            PrintHZZD(this._SelectTeamItem);
        }
        private bool CanExecHZBillPrint() { return true; }

        /// <summary>
        /// Builds the team summary bill in steps: collect room numbers, gather account lines, total
        /// them with GetSelectedAccoutsBalance, group them by day and item, then fill the print
        /// model.
        /// </summary>
        private static void PrintHZZD(TeamBusModel teamBus)
        {
            // Same guard as the detail bill: no selection, then only a message.
            if (teamBus == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未选中团队,请先选中要打印的团队!" });
                return;
            }
            var hotel = Common.User.GetHotel();
            var user = Common.User.GetUser();
            // The relation whose _order_no equals the team's _rela_code supplies the arrival and
            // departure times printed below.
            var order = UserConnect.SearchUOrderRela(new TUOrderRela() { _order_no = teamBus._uTeam._rela_code }).FirstOrDefault();
            List<BillInfoS> billInfoList = new List<BillInfoS>();
            List<BillInfoS> midBillInfoList = new List<BillInfoS>();
            List<string> relatedNoList = new List<string>();
            THAccounts account = new THAccounts();
            // roomcount starts null; in C#, concatenating null with a string gives that string, so
            // after rooms 101 and 102 it reads " 101 102".
            string billNo = null, roomcount = null;
            decimal roommoney = 0;
            int roomnocount = 0;
            decimal Xjtk = 0;
            // The team record is loaded again to read its public-pay code (_male_code).
            var team = UserConnect.SearchUTeam(new TUTeam { _rela_code = teamBus._uTeam._rela_code }).FirstOrDefault();
            account._rela_code = teamBus._uTeam._rela_code;
            var orders = UserConnect.SearchUOrderRela(new TUOrderRela { _rela_code = teamBus._uTeam._rela_code }).ToList();

            foreach (var item in orders)
            {
                // Main orders (_main_mark "1") add no room number.
                if (item._main_mark != "1")
                {
                    // State "3" orders take their room number from the current order table.
                    if (item._in_state == "3")
                    {
                        var _roomno = UserConnect.SearchUOrder(new TUOrder() { _order_no = item._order_no }).First()._room_no;
                        roomcount += " " + _roomno;
                        roomnocount++;
                    }
                    else if (item._invoic_state != "2" && item._in_state == "4" && string.IsNullOrEmpty(item._main_mark))
                    {
                        // State "4" orders with invoice state other than "2" and an empty main
                        // mark take their room number from history orders instead.
                        var _roomno = UserConnect.SearchUHistoryOrder(new TUHistoryOrder() { _checkinno = item._order_no }).First()._roomno;
                        roomcount += " " + _roomno;
                        roomnocount++;
                    }
                }
            }

            // Team-level accounts, leaving out the listed public-pay transfer and DJ payment
            // types, so those codes are not counted here.
            List<Accounts> accountList = HotelConnect.SearchHAccountsAndBalance(new THAccounts()
            {
                _custom_acc_no = string.IsNullOrWhiteSpace(teamBus._uTeam._rela_code) ? null : teamBus._uTeam._rela_code,
                _no_for_team = teamBus._uTeam._rela_code
            }, "#").List.Where(x => x._business_type != "YW-JS-GZ-GFC").Where(y => y._business_type != "YW-JS-GZ-GFR" && y._business_type != "YW-JS-DJ-YSQ"
            && y._business_type != "YW-JS-DJ-YHK" && y._business_type != "YW-JS-DJ-WXinPay" && y._business_type != "YW-JS-DJ-AliPay" && y._business_type != "YW-JS-DJ-XJ").ToList();

            // The public-pay mode name decides which per-order accounts are added below.
            string pulbicway = UserConnect.SearchUMaleModel(new TUMaleModel { _code = team._male_code }).First()._name;
            string businessname = null;

            var orde = UserConnect.SearchUOrder(new TUOrder() { _rela_code = teamBus._uTeam._rela_code });
            if (orde.Count > 0)
            {
                orde.ToList().ForEach(item =>
                {
                    // For "仅房费" (room fee only) each order adds only its room-fee lines (business
                    // type containing YW-SR-FF).
                    if ("仅房费".Equals(pulbicway))
                    {
                        accountList.AddRange(HotelConnect.SearchHAccountsAndBalance(new THAccounts
                        {
                            _no = item._order_no
                        }, "#").List.ToList().Where(cc => cc._business_type.Contains("YW-SR-FF")).ToList());
                    }
                    else if ("房费+消费".Equals(pulbicway))
                    {
                        // For "房费+消费" (room fee plus consumption) every account line of the order
                        // is added; any other mode adds nothing per order.
                        accountList.AddRange(HotelConnect.SearchHAccountsAndBalance(new THAccounts
                        {
                            _no = item._order_no
                        }, "#").List.ToList());
                    }

                });
            }
            var otherOrder = new TUOrderRela();
            otherOrder._rela_code = teamBus._uTeam._rela_code;
            // Relations in state "6" with invoice state "3" always add all their account lines,
            // whatever the public-pay mode.
            UserConnect.SearchUOrderRela(otherOrder).Where(cc => cc._in_state == "6" && cc._invoic_state == "3").ToList().ForEach(item =>
            {
                accountList.AddRange(HotelConnect.SearchHAccountsAndBalance(new THAccounts()
                {
                    _no = item._order_no
                }, "#").List.ToList());
            });

            // Totals are computed here, before the filter on the next lines, so the printed totals
            // come from the full list while the printed lines come from the filtered one.
            var accoutsBalance = GetSelectedAccoutsBalance(accountList);
            var zxf = accoutsBalance.Zxf;
            var zsk = accoutsBalance.Zsk;
            accountList = Common.CommBusiness.CommIsPrintChongTiao.IsPrintChongTiao(accountList);
            // For each remaining line, the room fee and the cash refund totals are summed and a
            // name is chosen: "房费" for room fees, "商品" for consumption, otherwise the account's
            // BusinessName.
            accountList.ForEach(a =>
            {
                if (a._business_type.Contains("YW-SR-FF"))
                {
                    businessname = "房费";
                    roommoney += (decimal)a._money;
                }
                if (a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = "商品";
                }
                // Only the exact code YW-JS-TK-XJ counts as a cash refund; the sum is printed both
                // as Invoice and as OutMoney.
                if (a._business_type == "YW-JS-TK-XJ")
                {
                    Xjtk += (decimal)a._money;
                }
                // Every line matches at least one of these three branches, so businessname is
                // always set for the current line and never carries over from the one before.
                if (
                    !a._business_type.Contains("YW-SR-FF") &&
                    !a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = a.BusinessName;
                }
                var billInfo = new BillInfoS()
                {
                    BusinessItem = businessname,
                    Count = a._num.ToString(),
                    Payment = a._money,
                    Time = a._consume_time.Value.ToString("yyyy-MM-dd")
                };
                midBillInfoList.Add(billInfo);
                relatedNoList.Add(a._id.ToString());
            });

            // Groups lines by date and item name. Count is the number of lines, not the sum of
            // _num, and money is the sum of payments: two room-fee lines of 200 and 150 on the
            // same day become one row with count 2 and payment 350.
            var List = midBillInfoList.GroupBy(x => new { x.Time, x.BusinessItem }).Select((h) => new { time = h.Key.Time, business = h.Key.BusinessItem, count = h.Count(), money = h.Sum(l => l.Payment) }).ToList();

            List.ForEach(a =>
            {
                var billInfo = new BillInfoS()
                {
                    BusinessItem = a.business,
                    Count = a.count.ToString(),
                    Payment = a.money,
                    Time = a.time
                };
                billInfoList.Add(billInfo);
            });
            // Dates are "yyyy-MM-dd" strings, so descending string order is also newest-first by
            // date.
            billInfoList = billInfoList.OrderByDescending(x => x.Time).ToList();

            var model = new TeamSummarizingPrintModelS();
            // The service supplies the report's base data for "TEAMHZZD"; the fields below
            // overwrite or add to it.
            model = HotelConnect.GetTeamSummarizingDataSource(null, Common.User.GetUser()._hotel_code, "TEAMHZZD");
            // Public pay is looked up again from the team's _male_code, with the same chain of
            // queries as pulbicway.
            model.PublicPay = UserConnect.SearchUMaleModel(new TUMaleModel { _code = UserConnect.SearchUTeam(new TUTeam { _rela_code = teamBus._uTeam._rela_code }).First()._male_code }).First()._name;
            model.TeamName = teamBus._uTeam._team_name;
            // Arrival comes from the main relation's creation time; Departure stays null until an
            // invoice time exists.
            model.Arrival = order._create_time.Value.ToString("yyyy-MM-dd HH:mm");
            model.Departure = order._invoic_time == null ? null : order._invoic_time.Value.ToString("yyyy-MM-dd HH:mm");
            model.ConsumeList = billInfoList.ToArray();
            model.BillNo = teamBus._uTeam._rela_code;
            model.RoomMoney = roommoney.ToString();
            model.Deposit = accoutsBalance.ExistDeposit.ToString();
            model.Invoice = Xjtk.ToString();
            // On-account money is the unit plus intermediary totals, rounded to two places.
            model.GuaMoney = Math.Round(Convert.ToDecimal(accoutsBalance.Medi + accoutsBalance.Unit), 2).ToString();
            model.BookTel = hotel._reserve_tel;
            model.Address = hotel._address;
            model.Cashier = user._name;
            model.OrderSocuce = billNo;
            model.RoomCount = roomnocount.ToString();
            model.TotalConsumption = zxf.ToString();
            model.TotalReceipts = zsk.Value.ToString();
            model.RoomNoList = roomcount;
            model.OtherMoney = accoutsBalance.Sp.ToString();
            model.OutMoney = Xjtk.ToString();
            // Prints the filled summary with the summarizing renderer.
            PrintDocument.CommonPrintNew.Print(model, new SummarizingRendererNew());
        }
        /// <summary>
        /// 账户计算统计
        /// </summary>
        /// <param name="accountsList"></param>
        public static AccountStatistics GetSelectedAccoutsBalance(List<Accounts> accountsList)
        {
            // Sorts each account line into buckets by its business type code and rounds every
            // running total to two decimals after each addition. Income codes (YW-SR) add to room
            // fee or consumption, and catering adds to both its own bucket and consumption.
            // Payment codes (YW-JS) add to the bucket for their payment method, and refund codes
            // (TK) subtract.
            decimal? ff = 0, xf = 0, cy = 0, xj = 0, yhk = 0, existDeposit = 0, zys = 0, alp = 0, hyk = 0, unit = 0, medi = 0, otherPay = 0
                , enterpriseMedi = 0, enterprisePersonalMedi = 0, st = 0, zp = 0, djj = 0, otherIncome = 0, enterpriseSignContractMedi = 0, gfc = 0, distributiveBill = 0;

            foreach (var item in accountsList)
            {
                // Codes are matched exactly; codes with no case of their own fall through to the
                // prefix rules in the default branch.
                switch (item._business_type)
                {
                    //收入
                    case "YW-SR-FF-QRZ":
                    case "YW-SR-FF-BRZ":
                    case "YW-SR-FF-ZD":
                    case "YW-SR-FF-FFZK":
                    // All five room-fee codes add to ff, which becomes Ff and part of the total
                    // consumption.
                    case "YW-SR-FF-JCF": ff = Math.Round((ff + item._money) ?? 0, 2); break;
                    case "YW-SR-XF-KFB":
                    case "YW-SR-XF-PC":
                    case "YW-SR-XF-HY":
                    case "YW-SR-XF-DH":
                    case "YW-SR-XF-KL":
                    case "YW-SR-XF-QT": xf = Math.Round((xf + item._money) ?? 0, 2); break;//其他台账暂时计入消费收入
                    case "YW-SR-XF-CY":
                        // Catering is counted twice on purpose: in cy and in the consumption total
                        // xf.
                        cy = Math.Round((cy + item._money) ?? 0, 2);
                        xf = Math.Round((xf + item._money) ?? 0, 2);
                        break;

                    //进账
                    case "YW-JS-TK-XJ": xj = Math.Round((xj - item._money) ?? 0, 2); break;
                    case "YW-JS-TK-YHK": yhk = Math.Round((yhk - item._money) ?? 0, 2); break;
                    // Deposits add to their payment method's bucket and to existDeposit, which is
                    // printed as the deposit.
                    case "YW-JS-YJ-XJ":
                        xj = Math.Round((xj + item._money) ?? 0, 2);
                        existDeposit = Math.Round((existDeposit + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-YHK":
                        yhk = Math.Round((yhk + item._money) ?? 0, 2);
                        existDeposit = Math.Round((existDeposit + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-YSQ":
                        zys = Math.Round((zys + item._money) ?? 0, 2);
                        existDeposit = Math.Round((existDeposit + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-HYDB":
                        alp = Math.Round((alp + item._money) ?? 0, 2);
                        existDeposit = Math.Round((existDeposit + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-SK-XJ": xj = Math.Round((xj + item._money) ?? 0, 2); break;
                    case "YW-JS-SK-YHK": yhk = Math.Round((yhk + item._money) ?? 0, 2); break;
                    case "YW-JS-SK-HYK": hyk = Math.Round((hyk + item._money) ?? 0, 2); break;
                    // Unit and intermediary on-account payments add to their own totals (used for
                    // GuaMoney) and to otherPay, which is part of total receipts.
                    case "YW-JS-GZ-DW":
                        unit = Math.Round((unit + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-GZ-ZJ":
                        medi = Math.Round((medi + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-GZ-GRR":
                        enterprisePersonalMedi = Math.Round((enterprisePersonalMedi + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    // GRC, GFC and THIRD add only to their own buckets; they reach the result
                    // through onAccount, not through receipts.
                    case "YW-JS-GZ-GRC": enterpriseMedi = Math.Round((enterpriseMedi + item._money) ?? 0, 2); break;
                    case "YW-JS-GZ-GFR":
                        enterpriseSignContractMedi = Math.Round((enterpriseSignContractMedi + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-GZ-GFC": gfc = Math.Round((gfc + item._money) ?? 0, 2); break;
                    case "YW-JS-MD":
                        st = Math.Round((st + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-ZP":
                        zp = Math.Round((zp + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-DJJ":
                        djj = Math.Round((djj + item._money) ?? 0, 2);
                        otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        break;
                    case "YW-JS-GZ-THIRD": distributiveBill = Math.Round((distributiveBill + item._money) ?? 0, 2); break;

                    default:
                        // Other receipt, deposit and DJ codes count as extra income and receipts.
                        if (item._business_type.StartsWith("YW-JS-SK") || item._business_type.StartsWith("YW-JS-YJ") || item._business_type.StartsWith("YW-JS-DJ"))
                        {
                            otherIncome = Math.Round((otherIncome + item._money) ?? 0, 2);
                            otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        }
                        else if (item._business_type.StartsWith("YW-JS-TK"))
                        {
                            // Other refund codes reduce extra income and receipts.
                            otherIncome = Math.Round((otherIncome - item._money) ?? 0, 2);
                            otherPay = Math.Round((otherPay - item._money) ?? 0, 2);
                        }
                        else
                        {
                            otherIncome = Math.Round((otherIncome + item._money) ?? 0, 2);
                            otherPay = Math.Round((otherPay + item._money) ?? 0, 2);
                        }
                        break;
                }

            }
            // Total consumption is room fees plus consumption: ff 300 and xf 50 give 350.
            var zxf = Math.Round((xf + ff) ?? 0, 2);
            // On-account receivables are the three on-account buckets that stay out of otherPay.
            var onAccount = Math.Round((enterpriseMedi + gfc + distributiveBill) ?? 0, 2);
            // Total receipts are cash, bank card, member card and otherPay; a single 500 cash
            // deposit gives xj 500 and so zsk 500.
            var zsk = Math.Round((xj + yhk + hyk + otherPay) ?? 0, 2);
            // Receipts minus consumption minus on-account: with zsk 500, zxf 350 and onAccount 0
            // this is 150.
            var other = Math.Round(zsk - zxf - onAccount, 2);

            // Ye is the negated remainder, so the example gives Ye -150, meaning more was received
            // than consumed; Sp carries the consumption total xf.
            var accountStatistics = new AccountStatistics()
            {
                Ff = ff,
                Sp = xf,
                Medi = medi,
                Unit = unit,
                ExistDeposit = existDeposit,
                Zxf = zxf,
                Zsk = zsk,
                Ye = -other,
                OtherReceivables = onAccount
            };
            return accountStatistics;
        }


        #endregion
    }
}
