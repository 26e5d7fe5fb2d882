/*
 * Drives the member management screen. A search fills Page through the user service, and
 * InitRefresh then gives each row its type, salesman name, issuing hotel name and button flags
 * before publishing the rows to MemberAndGuestObc for binding. Separate tab loaders write history
 * lists onto the selected MemberAndGuest and show service errors as messages instead of throwing.
 * Spreadsheet import runs CheckImportingData first, then saves each row as a member plus guest,
 * followed by recharge, receipt, balance and points entries. Export and the export row builders
 * read TuMemberTypeObc and ThUserObc, which only InitRefresh fills, so they depend on a search or
 * refresh having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Event;
using Common.InterfaceFile.Mcard;
using Common.Utils;
using Common.ViewModelBase;
using log4net;
using MemberManagement.ChildWindow;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Model.WareHouseService;
using TUMember = Model.UserService.TUMember;
using PageUtil = Model.UserService.PageUtil;

namespace MemberManagement.ViewModel
{
    /// <summary>
    /// View model for the member screen. It searches and lists members, loads per-member history
    /// tabs, validates and imports members from a spreadsheet, reads member cards and exports the
    /// member list.
    /// </summary>
    public class MainMemberViewModel : BaseViewModel, INavigationAware
    {
        #region 属性
        /// <summary>
        /// Excel表导入操作完成状态
        /// </summary>
        private bool isImportOk;

        /// <summary>
        /// Set by ImportExcelToMember. It is false when validation fails or the import throws, and
        /// true once the row loop has finished.
        /// </summary>
        public bool IsImportOk
        {
            get { return isImportOk; }
            set
            {
                isImportOk = value;
                // Raised on every write, even when the value is unchanged, so the view is told of
                // each import outcome.
                RaisePropertyChanged("IsImportOk");
            }
        }

        /// <summary>
        /// Backing field for SearchCommand, created on first read so every later read returns the
        /// same command object.
        /// </summary>
        private ICommand _searchCommand;

        public ICommand SearchCommand
        {
            get
            {
                // The command parameter is ignored; the search reads SearchText instead.
                // CanExecute reads IsSearch.
                return _searchCommand ?? (_searchCommand = new RelayCommand(
                                                               (param) => ExcuteSearchCommand(), param => IsSearch));
            }
        }

        /// <summary>
        /// Builds the first page of results. Without the linked version, or when the user has no
        /// hotel code, the search text is matched as a card number. With a hotel code in the linked
        /// version, the HYEXACTCX constant decides the field: "0" matches by card number and "1"
        /// matches by name. Any other value runs no query. InitRefresh then runs on whatever Page
        /// already holds.
        /// </summary>
        public void ExcuteSearchCommand()
        {
            var hotelCode =User.GetUser()._hotel_code;
            // Query template. The hotel code scopes the search, and exactly one of card number or
            // name is filled from SearchText in the branches below.
            var stationEarch = new TUMember();
            // An empty hotel code is sent as is. In the linked version that case is handled as the
            // group view, which OnNavigatedTo also sets up for users without a hotel code.
            stationEarch._hotel_code = User.GetUser()._hotel_code;
            //强制查询
            bool isLink = HotelConnect.IsLinkHotelVesion();
            if (isLink)
            {
                // Without a hotel code, the linked version searches by card number and does not
                // look up HYEXACTCX at all.
                if (string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    stationEarch._card_no = SearchText;
                    // Page index and size come from Constants, not from any pager state; moving to
                    // other pages goes through Refresh, which takes them as arguments.
                    Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
                }
                else
                {
                    // FirstOrDefault returns null when the constant is not configured, and reading
                    // _first_value then throws.
                    string searLikeOrExact = HotelConnect.LS_SearchHSysConstant(new THSysConstant()
                    {
                        _code = Constants.HYEXACTCX,
                    }).FirstOrDefault()._first_value;
                    // Compared as strings. A configured value such as " 0" or "2" matches neither
                    // branch, so no query runs and Page keeps its previous contents.
                    if(searLikeOrExact=="0")
                    {
                        // Same card-number query as the unlinked branch, but scoped by this user's
                        // hotel code.
                        stationEarch._card_no = SearchText;
                        Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
                    }
                    else if(searLikeOrExact=="1")
                    {
                        // _name is filled even when SearchText is blank, but the query is only
                        // sent when the check below passes.
                        stationEarch._name = SearchText;
                        // A blank name never queries, so the previous result page stays on screen
                        // and is re-decorated.
                        if(!string .IsNullOrWhiteSpace (SearchText ))
                        {
                             Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
                        }
                    }
                }
            }
            else
            {
                // Unlinked version. The hotel code still scopes the query, and SearchText is
                // always treated as a card number here.
                stationEarch._card_no = SearchText;
                Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
            }
            // Type lists, salesmen and per-row button states are rebuilt after every search, so a
            // new Page never shows stale flags.
            InitRefresh();
        }

        /// <summary>
        /// Backing field for SearchText. It is null until the view writes to it, and a null value
        /// is copied into the query as is.
        /// </summary>
        private string _searchText;

        /// <summary>
        /// Read by ExcuteSearchCommand, Refresh and both export paths. ExportData picks the full
        /// batched export when this is null or empty.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                this.RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// True for a user without a hotel code in the linked version. OnNavigatedTo writes this
        /// field directly.
        /// </summary>
        private bool _IsLink = false;

        public bool IsLink
        {
            get { return _IsLink; }
            set { _IsLink = value; RaisePropertyChanged("IsLink"); }
        }

        /// <summary>
        /// Starts collapsed. OnNavigatedTo makes the element visible for hotel users and for the
        /// unlinked version.
        /// </summary>
        private Visibility _IsVisibility = Visibility.Collapsed;

        public Visibility IsVisibility
        {
            get { return _IsVisibility; }
            set { _IsVisibility = value; this.RaisePropertyChanged("IsVisibility"); }
        }

        /// <summary>
        /// Always true, so SearchCommand can always execute.
        /// </summary>
        public bool IsSearch
        {
            // A constant, so there is no state that can disable searching.
            get { return true; }
        }

        //公共对象
        private DataPage<MemberAndGuest> _page;

        /// <summary>
        /// Created lazily so bindings and InitRefresh can read Page.List before the first query.
        /// </summary>
        public DataPage<MemberAndGuest> Page
        {
            get
            {
                if (_page == null)
                {
                    _page = new DataPage<MemberAndGuest>();
                }

                return _page;
            }
            set
            {
                // Replacing Page does not republish the grid rows; InitRefresh copies Page.List
                // into MemberAndGuestObc after each query.
                _page = value;
                this.RaisePropertyChanged("Page");
            }
        }

        /// <summary>
        /// Export is enabled by default. The constructor can turn it off for hotel users.
        /// </summary>
        private bool _IsExport = true;

        public bool IsExport
        {
            get { return _IsExport; }
            set { _IsExport = value; this.RaisePropertyChanged("IsExport"); }
        }

        /// <summary>
        /// Rows shown in the grid. After InitRefresh this field refers to the same collection
        /// object as Page.List, so changes to those rows show in both.
        /// </summary>
        private ObservableCollection<MemberAndGuest> _memberAndGuestObc;

        public ObservableCollection<MemberAndGuest> MemberAndGuestObc
        {
            get { return _memberAndGuestObc; }
            set
            {
                _memberAndGuestObc = value;
                this.RaisePropertyChanged("MemberAndGuestObc");
            }
        }

        /// <summary>
        /// Full member type list, fetched with an empty filter by InitRefresh. Every row shares it,
        /// and the export builders use it to resolve type codes.
        /// </summary>
        private ObservableCollection<TUMemberType> _TuMemberTypeObc;

        public ObservableCollection<TUMemberType> TuMemberTypeObc
        {
            get { return _TuMemberTypeObc; }
            set
            {
                _TuMemberTypeObc = value;
                this.RaisePropertyChanged("TuMemberTypeObc");
            }
        }

        /// <summary>
        /// Every hotel user, fetched by InitRefresh. It is used to turn salesman ids into names on
        /// screen and in the export.
        /// </summary>
        private ObservableCollection<THUser> _ThUserObc;

        public ObservableCollection<THUser> ThUserObc
        {
            get { return _ThUserObc; }
            set
            {
                _ThUserObc = value;
                this.RaisePropertyChanged("ThUserObc");
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Export is allowed by default. It is gated by the linked-system control only when the
        /// logged-in user belongs to a hotel.
        /// </summary>
        public MainMemberViewModel()
        {
            // Title shown for this screen.
            DisPlayName = "会员管理";
            // Only users with a hotel code read the export control; for others IsExport keeps its
            // default of true.
            if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
            {
                // Read once, when the view model is built. Because navigation reuses this
                // instance, a later change to the control is not picked up until a new instance is
                // created.
                IsExport = HotelConnect.GetLinkSystemControl(Constants.M_Export);
            }
        }

        #endregion

        #region 函数

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {
            // IsBusy is cleared by the completion callback passed to LoadData, after the load
            // action has finished.
            IsBusy = true;

            // The load action and the completion callback are run by AsyncLoadData; the query and
            // InitRefresh both run inside the load action.
            var load = new AsyncLoadData();

            load.LoadData(
               () =>
               {
                   // Builds the query for the caller's page index and size, so paging keeps the
                   // current SearchText and the same hotel scope.
                   var stationEarch = new TUMember() { _hotel_code = User.GetUser()._hotel_code };
                   // Name search is used only for a hotel user in the linked version whose
                   // HYEXACTCX value is "1". Every other case, including a value that is neither
                   // "0" nor "1", searches by card number, and a blank name is still sent.
                   if (HotelConnect.IsLinkHotelVesion() && !string.IsNullOrEmpty(stationEarch._hotel_code)
                       && HotelConnect.LS_SearchHSysConstant(new THSysConstant() { _code = Constants.HYEXACTCX }).FirstOrDefault()._first_value == "1")
                   {
                       stationEarch._name = SearchText;
                   }
                   else
                   {
                       stationEarch._card_no = SearchText;
                   }

                   // Replaces Page with the requested page, for example page 3 at the caller's
                   // page size.
                   Page = UserConnect.QueryUMemberList(stationEarch, new PageUtil()
                   {
                       _pageIndex = pageindex,
                       _pagesize = pagesize,
                   });

                   // Rebuilds the type list, salesman names and row flags for the new page, then
                   // publishes the rows to the grid.
                   InitRefresh();
               },
               () => { IsBusy = false; }
               );
        }

        /// <summary>
        /// Decorates each row of Page.List. It attaches the type list, resolves the member type,
        /// salesman and issuing hotel, and sets the per-row button flags. It then publishes the
        /// list to MemberAndGuestObc.
        /// </summary>
        void InitRefresh()
        {
            // Both lookup lists are fetched again with empty filters on each call, so every pass
            // sees the current types and users.
            TuMemberTypeObc = UserConnect.SearchUMemberType(new TUMemberType());
            // The whole user list is loaded just to resolve salesman ids to names.
            ThUserObc = WareHouseConnect.SearchHUser(new THUser());

            // Rows are updated in place. Page.List holds the same objects that the grid then
            // shows.
            foreach (var memberAndGuest in Page.List)
            {
                // Every row refers to the one TuMemberTypeObc collection, not to a copy of it.
                memberAndGuest.MemberTypeObc = TuMemberTypeObc;

                // type is null when the member's type code is not in the list. The row then keeps
                // whatever TuMemberType it already had, because it is only assigned when a match
                // exists.
                var type = memberAndGuest.MemberTypeObc.FirstOrDefault(x => { return x._type_code == memberAndGuest.TuMember._member_type; });

                // guest and memberAndGuest refer to the same row, and both names are used in the
                // rules below.
                var guest = memberAndGuest;

                // Recharge and loss-report buttons are reset to enabled on every pass. Every later
                // rule can only switch a flag off.
                guest.RechargeEnable = true;//充值控制

                guest.LoseButtonEnBle = true;

                // State 3 is the state the export labels as cancelled. Such a card gets every
                // action button disabled.
                if (memberAndGuest.TuMember._member_state == 3 && memberAndGuest.TuMember._member_state != null)
                {
                    guest.LoseButtonEnBle = false;//挂失控制

                    memberAndGuest.ExchangeEnable = false;//修改积分

                    memberAndGuest.EditEnable = false;//修改会员

                    memberAndGuest.CardEnable = false;//换卡

                    memberAndGuest.ChangPwdEnable = false;//修改密码

                    memberAndGuest.RechargeEnable = false;//充值控制
                }

                // A member type whose _recharge is 0 cannot be recharged. A null _recharge leaves
                // recharge enabled.
                if (type != null && type._recharge != null && type._recharge==0)//充值控制
                {
                    guest.RechargeEnable = false;
                }
                if (type != null) memberAndGuest.TuMemberType = type;

                // An unknown or empty salesman id shows as an empty name rather than null.
                var sale = ThUserObc.FirstOrDefault(x => { return x._user_id == guest.TuMember._salesman; });

                if (sale == null)
                {
                    memberAndGuest.SaleMan = "";
                }
                else
                {
                    memberAndGuest.SaleMan = sale._name;
                }
                // Group members show the chain name. Other members show their own hotel's name.
                // First throws when the member's hotel code is not in the link info.
                if (memberAndGuest.TuMember._isgroup == 1)//集团用户
                {
                    // SearchLinkInfo is called again for each row, both for group members and for
                    // hotel members.
                    memberAndGuest.HotelName = LinkUtils.SearchLinkInfo()._link_name;
                }
                else
                {
                    // The FirstOrDefault and ?? pair turns a hotel code missing from the link info
                    // into an empty name.
                    memberAndGuest.HotelName = LinkUtils.SearchLinkInfo().Hotels.Where(x => x.hotel_code == memberAndGuest.TuMember._hotel_code).Select(x => x.name).FirstOrDefault() ?? string.Empty;
                }

                // Role permissions can only disable buttons that the state rules left on. They
                // never enable one.
                if (!User.VerifyRolePerm(Constants.TSQX0002))
                {
                    // Each permission check runs separately for every row, so with 20 rows
                    // TSQX0002 is checked 20 times.
                    memberAndGuest.EditEnable = false;

                }

                // Checked after the state and type rules, so a user without TSQX0017 gets recharge
                // disabled even on rows whose type allows it.
                if (!User.VerifyRolePerm(Constants.TSQX0017))
                {
                    memberAndGuest.RechargeEnable = false;

                }

                if (!User.VerifyRolePerm(Constants.TSQX0022))
                {
                    // Lacking TSQX0022 disables password change, in the same way the
                    // cancelled-state rule does.
                    memberAndGuest.ChangPwdEnable = false;

                }

                if (!User.VerifyRolePerm(Constants.TSQX0003))
                {
                    // RemoveEnable is only written here. A user with the permission leaves each
                    // row's remove flag at the value it already had.
                    memberAndGuest.RemoveEnable = false;

                }
            }
            // Published after the loop, so the grid gets rows whose flags are already set. The
            // setter raises the change for MemberAndGuestObc.
            MemberAndGuestObc = Page.List;
        }

        /// <summary>
        /// Saves the member. A success message is shown only when the update reports true. A
        /// service error is shown to the user and returns false, so callers only see a bool.
        /// </summary>
        public bool UpdateMemberStatus(TUMember memberAndGuest)
        {
            // Any exception from the update call is caught below, so callers only ever receive a
            // bool.
            try
            {
                // The service result decides the outcome alone; the member object passed in is
                // sent as it is.
                bool flag = UserConnect.UpdateUMember(memberAndGuest);
                if (flag)
                {
                    var temp = new EventHandlerArgs();
                    temp.Message = Constants.SUCCESS;
                    CustomShowMessage.ShowMessage(null, temp);
                    return true;
                }
                else
                {
                    // No message is shown when the update reports false; the caller decides what
                    // to tell the user.
                    return false;
                }
            }
            catch (Exception e)
            {
                // Only the exception text reaches the user; the exception is not rethrown.
                var temp = new EventHandlerArgs();
                temp.Message = e.Message;
                CustomShowMessage.ShowMessage(null, temp);
                return false;
            }
        }

        /// <summary>
        /// Loads the member's recharge entries, business type YW-CZ. It replaces hotel codes and
        /// creator ids with display names before assigning the list.
        /// </summary>
        public void RechargeObc(MemberAndGuest tuMember)
        {
            try
            {
                // Cleared first, so the tab is empty rather than stale if the lookups below throw.
                tuMember.ThUnitAccountObc.Clear();
                // Filters by account number, member customer type and business type YW-CZ, so only
                // this member's recharge entries come back.
                var tempTHUnitAccounts = HotelConnect.LS_SearchHUnitAccount(
                new THUnitAccount
                {
                    _custom_acc = tuMember.TuMember._acc_no,
                    _custom_type = (short)CustomType.Member,//会员
                    _business_type = "YW-CZ"
                }
                );

                // Hotels and users are each fetched whole, once per call, and matched in memory
                // for every entry.
                var tempHotels = HotelConnect.SearchHHotelList(new THHotel());

                var tempOperators = WareHouseConnect.SearchHUser(new THUser());

               
                // Entries are collected in a new collection, which replaces ThUnitAccountObc in
                // one assignment once the loop ends.
                var temp = new ObservableCollection<THUnitAccount>();
                foreach (var item in tempTHUnitAccounts)
                {
                    // FirstOrDefault followed by ._name throws when a hotel or creator is missing.
                    // The catch below turns that into a message, and the cleared list is left in
                    // place.
                    item._hotel_name = tempHotels.FirstOrDefault(X => X._hotel_code == item._hotel_code)._name;
                    // _creater is overwritten in place, from user id to user name, on the objects
                    // just fetched.
                    item._creater = tempOperators.FirstOrDefault(X => X._user_id == item._creater)._name;
                    // An entry is added only after both its hotel name and creator name have been
                    // resolved.
                    temp.Add(item);
                }
                // The tab binding sees the new collection through this assignment; the cleared
                // collection from the start is dropped.
                tuMember.ThUnitAccountObc = temp;
            }
            catch (Exception e)
            {
                // The error text is shown and the method returns normally, leaving the tab in its
                // cleared state.
                var temp = new EventHandlerArgs();
                temp.Message = e.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }

        }

        /// <summary>
        /// Loads stay history by member account number and rounds room charge to two decimals for
        /// display.
        /// </summary>
        public void GetCustObc(MemberAndGuest tuMember)
        {
            try
            {
                // Stay history is keyed by the member account number. The result replaces the tab
                // collection.
                tuMember.TuHistoryOrderObc = UserConnect.LS_SearchUHistoryOrder(new TUHistoryOrder(){_member_acc_no = tuMember.TuMember._acc_no});
                // Each room charge is rounded for display, for example 123.456 becomes 123.46.
                tuMember.TuHistoryOrderObc.ToList().ForEach(x=>
                {
                    // .Value throws when a row has no room charge. The catch below reports it.
                    x._roomcharge = Math.Round(x._roomcharge.Value,2);
                });
            }
            catch (Exception ex)
            {
                var temp = new EventHandlerArgs();
                temp.Message = ex.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }

        /// <summary>
        /// Each history tab loader below catches service errors and shows them as a message instead
        /// of propagating them.
        /// </summary>
        public void GetPointLogObc(MemberAndGuest tuMember)
        {
            try
            {
                // Point history is keyed by member id, not by account number. The result replaces
                // the tab collection.
                tuMember.TmPointLogObc = MemberConnect.SearchMPointLog(new TMPointLog(){_memberId = tuMember.TuMember._id});

            }
            catch (Exception ex)
            {
                var temp = new EventHandlerArgs();
                temp.Message = ex.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }

        public void GetChangeCardLogObc(MemberAndGuest tuMember)
        {
            try
            {
            
                // Card change history for this member id. The result replaces the tab collection.
                tuMember.TmChangeCardLogObc = MemberConnect.SearchTMChangeCardLog(new TMChangeCardLog(){_memberId = tuMember.TuMember._id});
            }
            catch (Exception ex)
            {
                var temp = new EventHandlerArgs();
                temp.Message = ex.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }

        public void GetPromotionLogObc(MemberAndGuest tuMember)
        {
            try
            {
                // Promotion history for this member id. The result replaces the tab collection.
                tuMember.TmPromotionLogObc = MemberConnect.SearchMPromotionLog(new TMPromotionLog(){_memberId = tuMember.TuMember._id});
                UserConnect.SearchUMemberType(new TUMemberType());
            }
            catch (Exception ex)
            {
                var temp = new EventHandlerArgs();
                temp.Message = ex.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }

        public void GetPointExchangedLogObc(MemberAndGuest tuMember)
        {
            try
            {
                // Point exchange history for this member id. The result replaces the tab
                // collection.
                tuMember.TmPointExchangeLogObc = MemberConnect.SearchMPointExchangeLog(new TMPointExchangeLog(){_memberId = tuMember.TuMember._id});
            }
            catch (Exception ex)
            {
                var temp = new EventHandlerArgs();
                temp.Message = ex.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }

        #endregion

        #region 导入excel导入数据操作
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="excelFilePath">Excel文件地址</param>
        public string PreImportingCheck(string excelFilePath)
        {

            // Returns the validation text without saving anything. "全部验证成功" means every rule
            // passed, and anything else is the first failing rule's message.
            string checkResult = "";
            string excelName = excelFilePath;
            // The returned table must contain every header name that CheckImportingData reads; a
            // missing column makes the DataRow indexer throw.
            System.Data.DataTable tempDt = GetDataFromExcelToDataTableByCOM.ExcelToDateTable(excelName);
            checkResult = CheckImportingData(tempDt);
            return checkResult;
        }

        /// <summary>
        /// Checks the sheet rule by rule and stops at the first rule with any failing rows. It
        /// returns that rule's message listing the row numbers, separated by "、". Row numbers are i
        /// + 2 to count the header and be 1-based: the first data row, i = 0, is reported as row 2.
        /// A sheet with no rows returns the no-data message. Each rule returns as soon as
        /// errorRowIndex is non-empty, so the shared accumulator is always empty when the next rule
        /// starts.
        /// </summary>
        string CheckImportingData(System.Data.DataTable tempDt)
        {
            // Returned unchanged when every rule passes. ImportExcelToMember looks for this exact
            // text.
            string checkResult = "全部验证成功";
            System.Data.DataTable dt = tempDt;
            // A sheet with a header but no data rows skips all the rules and gets the no-data
            // message.
            if (dt.Rows.Count > 0)
            {
                //数据完整性验证
                string errorRowIndex = string.Empty;//违法填写的记录行号

                #region
                // Rule 1: card number is required.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // An empty cell reads as DBNull, not null, and DBNull.ToString gives "", so
                    // empty cells are caught by the whitespace check.
                    string value = dt.Rows[i]["卡号"] == null ? "" : dt.Rows[i]["卡号"].ToString().Trim();
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        // Appends the spreadsheet row number and a separator; for example a blank
                        // card at i = 1 adds "3、".
                        errorRowIndex += (i + 2).ToString() + "、";
                    }
                }
                // Returns at once, so later rules are not checked until the card numbers are
                // fixed.
                if (!string.IsNullOrWhiteSpace(errorRowIndex))
                {
                    // Drops the trailing "、" from the row list: "2、5、" becomes "2、5".
                    checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,卡号不能为空";
                    return checkResult;
                }
                else
                {
                    //查找同一个excel文件内部是否有重复卡号
                    DataView dv = new DataView(dt);
                    // Single-column list used to build a distinct view of the card numbers.
                    string[] arraystring = new string[] { "卡号" };
                    // ToTable with distinct set to true keeps one row per card number. For
                    // example, cards A, B and A give two rows against three.
                    DataTable dt2 = dv.ToTable(true, arraystring);
                    // Fewer distinct rows than sheet rows means at least one card number repeats.
                    if (dt2.Rows.Count < dt.Rows.Count)
                    {
                        // Field<string> assumes the card column holds text. The grouping lists
                        // each repeated number once.
                        var temps = from emp in dt.Rows.Cast<DataRow>()
                                    group emp by emp.Field<string>("卡号") into g
                                    select new { Key = g.Key, Count = g.Count() };
                        string repeatCardNo = "";
                        // Only keys seen more than once are listed. For example, A, B, A, C, C
                        // gives "A,C" after the trailing comma is cut.
                        var res = temps.Where(A => A.Count > 1);
                        foreach (var ss in res)
                        {
                            repeatCardNo += ss.Key + ",";
                        }
                        // This branch is reached only when a repeat exists, so repeatCardNo holds
                        // at least one key and the last "," can be removed.
                        repeatCardNo = repeatCardNo.Substring(0, repeatCardNo.Length - 1);
                        checkResult = string.Format("卡号不能重复(重复卡号:{0})", repeatCardNo);
                        return checkResult;
                    }
                    //验证  卡类型               
                    else
                    {
                        // Rule 3: card type is required.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Same blank check as the card column, applied to the card type.
                            string value = dt.Rows[i]["卡类型"] == null ? "" : dt.Rows[i]["卡类型"].ToString().Trim();
                            if (string.IsNullOrWhiteSpace(value))
                            {
                                errorRowIndex += (i + 2).ToString() + "、";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(errorRowIndex))
                        {
                            checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,会员类型不能为空";
                            return checkResult;
                        }
                        else
                        {
                            // Rule 4: name is required.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                // Same blank check, applied to the name.
                                string value = dt.Rows[i]["姓名"] == null ? "" : dt.Rows[i]["姓名"].ToString().Trim();
                                if (string.IsNullOrWhiteSpace(value))
                                {
                                    errorRowIndex += (i + 2).ToString() + "、";
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(errorRowIndex))
                            {
                                checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,姓名不能为空";
                                return checkResult;
                            }
                            else
                            {
                                // Rule 5: ID number is required.
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    // Same blank check, applied to the ID number.
                                    string value = dt.Rows[i]["证件号"] == null ? "" : dt.Rows[i]["证件号"].ToString().Trim();
                                    if (string.IsNullOrWhiteSpace(value))
                                    {
                                        errorRowIndex += (i + 2).ToString() + "、";
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                {
                                    checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,证件号不能为空";
                                    return checkResult;
                                }
                                else
                                {
                                    // Rule 6: the valid column must parse as a short. A blank cell
                                    // fails, because short.Parse rejects empty text.
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        string value = dt.Rows[i]["有效"] == null ? "" : dt.Rows[i]["有效"].ToString().Trim();
                                        try
                                        {
                                            // Accepts whole numbers from -32768 to 32767. For
                                            // example "1.0" fails on format and "40000" fails on
                                            // overflow, and both are caught and recorded.
                                            short.Parse(value);
                                        }
                                        catch (Exception ex)
                                        {
                                            errorRowIndex += (i + 2).ToString() + "、";
                                        }
                                    }
                                    if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                    {
                                        checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,有效列格式不对,必须是数值";
                                        return checkResult;
                                    }
                                    else
                                    {
                                        // Rules 7 to 9: the three points columns must convert to
                                        // Int32. Convert.ToInt32 on an empty string throws, so
                                        // blanks fail here.
                                        for (int i = 0; i < dt.Rows.Count; i++)
                                        {
                                            string value = dt.Rows[i]["累计积分"] == null ? "" : dt.Rows[i]["累计积分"].ToString().Trim();
                                            try
                                            {
                                                // Convert.ToInt32 on a string parses with the
                                                // current culture. "12.5" fails, while "-3" passes,
                                                // so negative points get through this rule.
                                                Convert.ToInt32(value);
                                            }
                                            catch (Exception ex)
                                            {
                                                errorRowIndex += (i + 2).ToString() + "、";
                                            }
                                        }
                                        if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                        {
                                            checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,累计积分格式不对";
                                            return checkResult;
                                        }
                                        else
                                        {
                                            for (int i = 0; i < dt.Rows.Count; i++)
                                            {
                                                string value = dt.Rows[i]["已兑积分"] == null ? "" : dt.Rows[i]["已兑积分"].ToString().Trim();
                                                try
                                                {
                                                    // Same integer rule as the accumulated points,
                                                    // applied to exchanged points.
                                                    Convert.ToInt32(value);
                                                }
                                                catch (Exception ex)
                                                {
                                                    errorRowIndex += (i + 2).ToString() + "、";
                                                }
                                            }
                                            if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                            {
                                                checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,已兑积分格式不对";
                                                return checkResult;
                                            }
                                            else
                                            {
                                                for (int i = 0; i < dt.Rows.Count; i++)
                                                {
                                                    string value = dt.Rows[i]["可用积分"] == null ? "" : dt.Rows[i]["可用积分"].ToString().Trim();
                                                    try
                                                    {
                                                        // Same integer rule, applied to available points.
                                                        Convert.ToInt32(value);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        errorRowIndex += (i + 2).ToString() + "、";
                                                    }
                                                }
                                                if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                {
                                                    checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,可用积分格式不对";
                                                    return checkResult;
                                                }
                                                else
                                                {
                                                    // Rules 10 to 14: the money columns must convert to
                                                    // Single. Blanks fail the same way.
                                                    for (int i = 0; i < dt.Rows.Count; i++)
                                                    {
                                                        string value = dt.Rows[i]["充值金额"] == null ? "" : dt.Rows[i]["充值金额"].ToString().Trim();
                                                        try
                                                        {
                                                            // Convert.ToSingle accepts decimals and exponents
                                                            // such as "99.5" or "1e3". Text such as "abc" fails
                                                            // and is recorded.
                                                            Convert.ToSingle(value);
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            errorRowIndex += (i + 2).ToString() + "、";
                                                        }
                                                    }
                                                    if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                    {
                                                        checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,充值金额格式不对";
                                                        return checkResult;
                                                    }
                                                    else
                                                    {
                                                        for (int i = 0; i < dt.Rows.Count; i++)
                                                        {
                                                            string value = dt.Rows[i]["赠送金额"] == null ? "" : dt.Rows[i]["赠送金额"].ToString().Trim();
                                                            try
                                                            {
                                                                // Same number rule, applied to the bonus amount.
                                                                Convert.ToSingle(value);
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                errorRowIndex += (i + 2).ToString() + "、";
                                                            }
                                                        }
                                                        if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                        {
                                                            checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,赠送金额格式不对";
                                                            return checkResult;
                                                        }
                                                        else
                                                        {
                                                            for (int i = 0; i < dt.Rows.Count; i++)
                                                            {
                                                                string value = dt.Rows[i]["充值赠送合计"] == null ? "" : dt.Rows[i]["充值赠送合计"].ToString().Trim();
                                                                try
                                                                {
                                                                    // Same number rule, applied to the
                                                                    // recharge-plus-bonus total.
                                                                    Convert.ToSingle(value);
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    errorRowIndex += (i + 2).ToString() + "、";
                                                                }
                                                            }
                                                            if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                            {
                                                                checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,充值赠送合计格式不对";
                                                                return checkResult;
                                                            }
                                                            else
                                                            {
                                                                for (int i = 0; i < dt.Rows.Count; i++)
                                                                {
                                                                    string value = dt.Rows[i]["卡累计消费"] == null ? "" : dt.Rows[i]["卡累计消费"].ToString().Trim();
                                                                    try
                                                                    {
                                                                        // Same number rule, applied to total consumption.
                                                                        Convert.ToSingle(value);
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        errorRowIndex += (i + 2).ToString() + "、";
                                                                    }
                                                                }
                                                                if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                {
                                                                    checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,卡累计消费格式不对";
                                                                    return checkResult;
                                                                }
                                                                else
                                                                {
                                                                    for (int i = 0; i < dt.Rows.Count; i++)
                                                                    {
                                                                        string value = dt.Rows[i]["可用余额"] == null ? "" : dt.Rows[i]["可用余额"].ToString().Trim();
                                                                        try
                                                                        {
                                                                            // Same number rule, applied to the available
                                                                            // balance.
                                                                            Convert.ToSingle(value);
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            errorRowIndex += (i + 2).ToString() + "、";
                                                                        }
                                                                    }
                                                                    if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                    {
                                                                        checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,可用余额格式不对";
                                                                        return checkResult;
                                                                    }
                                                                    else
                                                                    {
                                                                        // Rule 15: issue date and expiry date are both
                                                                        // required. This is checked before the format rules,
                                                                        // so a blank date reports as missing, not as
                                                                        // malformed.
                                                                        for (int i = 0; i < dt.Rows.Count; i++)
                                                                        {
                                                                            string dateValue = dt.Rows[i]["发卡日期"] == null ? "" : dt.Rows[i]["发卡日期"].ToString().Trim();
                                                                            string expireDateValue = dt.Rows[i]["失效日期"] == null ? "" : dt.Rows[i]["失效日期"].ToString().Trim();
                                                                            // A row fails if either date is blank, so a single
                                                                            // row number covers both columns.
                                                                            if (string.IsNullOrWhiteSpace(dateValue) || string.IsNullOrWhiteSpace(expireDateValue))
                                                                            {
                                                                                errorRowIndex += (i + 2).ToString() + "、";
                                                                            }
                                                                        }
                                                                        if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                        {
                                                                            checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,发卡日期或失效日期不能为空";
                                                                            return checkResult;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Rules 16 and 17: both dates must convert with
                                                                            // Convert.ToDateTime, which uses the current
                                                                            // culture.
                                                                            for (int i = 0; i < dt.Rows.Count; i++)
                                                                            {
                                                                                string value = dt.Rows[i]["发卡日期"] == null ? "" : dt.Rows[i]["发卡日期"].ToString().Trim();
                                                                                try
                                                                                {
                                                                                    // Convert.ToDateTime reads the text with the current
                                                                                    // culture, so the same sheet can pass on one machine
                                                                                    // and fail on another with different regional
                                                                                    // settings.
                                                                                    Convert.ToDateTime(value);
                                                                                }
                                                                                catch (Exception ex)
                                                                                {
                                                                                    errorRowIndex += (i + 2).ToString() + "、";
                                                                                }
                                                                            }
                                                                            if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                            {
                                                                                checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,发卡日期格式有误";
                                                                                return checkResult;
                                                                            }
                                                                            else
                                                                            {
                                                                                for (int i = 0; i < dt.Rows.Count; i++)
                                                                                {
                                                                                    string value = dt.Rows[i]["失效日期"] == null ? "" : dt.Rows[i]["失效日期"].ToString().Trim();
                                                                                    try
                                                                                    {
                                                                                        // Same parse rule, applied to the expiry date. No
                                                                                        // rule compares the expiry date with the issue date.
                                                                                        Convert.ToDateTime(value);
                                                                                    }
                                                                                    catch (Exception ex)
                                                                                    {
                                                                                        errorRowIndex += (i + 2).ToString() + "、";
                                                                                    }
                                                                                }
                                                                                if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                                {
                                                                                    checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,失效日期格式有误";
                                                                                    return checkResult;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Rule 18: recharge plus bonus must cover total
                                                                                    // consumption. For example, 100 + 20 against 150
                                                                                    // fails. Blank cells count as 0 here.
                                                                                    for (int i = 0; i < dt.Rows.Count; i++)
                                                                                    {
                                                                                        float rechargeValue = dt.Rows[i]["充值金额"] == null ? 0 : dt.Rows[i]["充值金额"].ToString().Trim() == "" ? 0 : Convert.ToSingle(dt.Rows[i]["充值金额"].ToString().Trim());
                                                                                        float giveValue = dt.Rows[i]["赠送金额"] == null ? 0 : dt.Rows[i]["赠送金额"].ToString().Trim() == "" ? 0 : Convert.ToSingle(dt.Rows[i]["赠送金额"].ToString().Trim());
                                                                                        float monthValue = dt.Rows[i]["卡累计消费"] == null ? 0 : dt.Rows[i]["卡累计消费"].ToString().Trim() == "" ? 0 : Convert.ToSingle(dt.Rows[i]["卡累计消费"].ToString().Trim());
                                                                                        // Equality passes. For example 100 + 20 against 120
                                                                                        // is accepted, while 100 + 20 against 120.5 is
                                                                                        // rejected.
                                                                                        if (rechargeValue + giveValue < monthValue)
                                                                                        {
                                                                                            errorRowIndex += (i + 2).ToString() + "、";
                                                                                        }
                                                                                    }
                                                                                    if (!string.IsNullOrWhiteSpace(errorRowIndex))
                                                                                    {
                                                                                        checkResult = errorRowIndex.Substring(0, errorRowIndex.Length - 1) + "行,充值赠送合计金额不能小于卡累计消费金额";
                                                                                        return checkResult;
                                                                                    }
                                                                                }

                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

            }
            else
            {
                // Reached for an empty sheet. The import path then treats this message as a failed
                // validation.
                checkResult = "无会员数据,请检查Excel文件";
                return checkResult;
            }

            // Reached only when every rule passed, and returns the success text.
            return checkResult;

        }

        #region 导入数据库操作

        /// <summary>
        /// 把导入的数据导入到数据库中
        /// </summary>
        public bool ImportExcelToMember(string excelFilePath)
        {
            // Becomes false only when validation fails or an exception escapes the row loop.
            bool saveOk = true;
            //先验证数据的有效性
            string excelName = excelFilePath;
            // The sheet is read again here, so the rows saved are the file's contents at import
            // time.
            System.Data.DataTable tempDt = GetDataFromExcelToDataTableByCOM.ExcelToDateTable(excelName);

            {//先进行数据验证
                string checkResult = CheckImportingData(tempDt);
                // Checks with Contains, so any result that includes the success text counts as
                // passing.
                if (!checkResult.Contains("全部验证成功"))//如果验证不通过直接退出  
                {

                    saveOk = false;
                    // Bindings see the failed import through IsImportOk; the validation message
                    // itself is not returned by this method.
                    IsImportOk = false;
                    return saveOk;
                }
                //验证成功，进行下一步数据保存的操作
            }

            try
            {
                // A sheet with no rows never reaches this point, because validation has already
                // returned the no-data message.
                if (tempDt.Rows.Count > 0)
                {
                    // One MemberAndGuest is reused for every row. Each row overwrites the fields
                    // it sets, and _id and _acc_no carry over until reassigned.
                    var temp = new MemberAndGuest();
                    // Rows are saved one at a time, so a failure partway through leaves the
                    // earlier rows processed.
                    for (int i = 0; i < tempDt.Rows.Count; i++)
                    {
                        // Validation has already required a non-blank type, so the lookup below
                        // runs for every row that reaches it.
                        string type = tempDt.Rows[i]["卡类型"].ToString().Trim();
                        string type_code = string.Empty;
                        if (!string.IsNullOrWhiteSpace(type))
                        {
                            // Types are matched by name. An unknown name creates a new type with a
                            // fresh serial code, level "2", recharge allowed and no overdraw.
                            var uMemberType = UserConnect.SearchUMemberType(new Model.UserService.TUMemberType() { _type_name = type });
                            if (uMemberType.Count <= 0)
                            {
                                var serialNo = WareHouseConnect.GetSerialNo(Constants.UHYLX);
                                var tumembertype = new Model.UserService.TUMemberType()
                                {
                                    _type_code = serialNo,
                                    _type_name = type,
                                    _level = "2",
                                    _recharge = 1,
                                    _overdraw = 0
                                };
                                // Any return other than Constants.SUCCESS is treated as a failed
                                // save.
                                string ret = UserConnect.UpdateorAddUMemberType(tumembertype);
                                if (ret != Constants.SUCCESS)
                                {
                                    // If the new type cannot be saved, the row is skipped rather
                                    // than imported without a type.
                                    continue;
                                }
                                type_code = serialNo;
                            }
                            else
                            {
                                // Lookup is by name. When several types share the name, the first
                                // one returned supplies the code.
                                type_code = uMemberType.First()._type_code;
                            }
                        }



                        //======会员信息列表
                        temp.TuGuest._cert_no = tempDt.Rows[i]["证件号"].ToString().Trim();
                        // Name and ID number are trimmed, as the validation rules read them.
                        temp.TuGuest._name = tempDt.Rows[i]["姓名"].ToString().Trim();
                        // The phone is optional. A DBNull cell gives an empty string through
                        // ToString, and the same value is written to the guest and the member.
                        temp.TuGuest._mobile = tempDt.Rows[i]["手机号"] == null ? "" : tempDt.Rows[i]["手机号"].ToString().Trim();
                        // Imported guests are all saved with sex 1, and an imported card has no password until one is set for it.
                        temp.TuGuest._sex = 1;
                        temp.TuGuest._create_time = DateTime.Now;
                        temp.TuMember._member_type = type_code;
                        // Card numbers were checked for blanks and repeats within the sheet only.
                        temp.TuMember._card_no = tempDt.Rows[i]["卡号"].ToString().Trim();
                        temp.TuMember._tel = tempDt.Rows[i]["手机号"] == null ? "" : tempDt.Rows[i]["手机号"].ToString().Trim();
                        temp.TuMember._password = null;
                        //========积分
                        if (tempDt.Rows[i]["累计积分"] != null)
                        {
                            if (tempDt.Rows[i]["累计积分"].ToString().Trim() == "")
                            {
                                temp.TuMember._total_score = 0;
                            }
                            else
                            {
                                temp.TuMember._total_score = Convert.ToInt32(tempDt.Rows[i]["累计积分"].ToString().Trim());
                            }
                        }
                        else
                        {
                            temp.TuMember._total_score = 0;
                        }
                        if (tempDt.Rows[i]["已兑积分"] != null)
                        {
                            if (tempDt.Rows[i]["已兑积分"].ToString().Trim() == "")
                            {
                                temp.TuMember._total_exchange = 0;
                            }
                            else
                            {
                                temp.TuMember._total_exchange = Convert.ToInt32(tempDt.Rows[i]["已兑积分"].ToString().Trim());
                            }
                        }
                        else
                        {
                            temp.TuMember._total_exchange = 0;
                        }
                        if (tempDt.Rows[i]["可用积分"] != null)
                        {
                            if (tempDt.Rows[i]["可用积分"].ToString().Trim() == "")
                            {
                                temp.TuMember._remain_point = 0;
                            }
                            else
                            {
                                temp.TuMember._remain_point = Convert.ToInt32(tempDt.Rows[i]["可用积分"].ToString().Trim());
                            }
                        }
                        else
                        {
                            temp.TuMember._remain_point = 0;
                        }

                        //=======金额
                        temp.TuMember._total_recharge = 0;
                        temp.TuMember._present = 0;
                        temp.TuMember._total_money = 0;
                        temp.TuMember._consume_money = 0;//卡累计消费
                        temp.TuMember._overage = 0;
                        temp.TuMember._freeze_money = 0;
                        // _total_consume holds the sheet value until the save, and it is read back
                        // below as the consumption to cap.
                        if (tempDt.Rows[i]["卡累计消费"] != null)
                        {
                            if (tempDt.Rows[i]["卡累计消费"].ToString().Trim() == "")
                            {
                                temp.TuMember._total_consume = 0;
                            }
                            else
                            {
                                temp.TuMember._total_consume = Convert.ToDecimal(tempDt.Rows[i]["卡累计消费"].ToString().Trim());
                            }
                        }
                        else
                        {
                            temp.TuMember._total_consume = 0;
                        }
                        // The available balance column is parsed but not used. The stored balance
                        // is derived from recharge, bonus and consumption instead.
                        if (tempDt.Rows[i]["可用余额"] != null && tempDt.Rows[i]["可用余额"].ToString().Trim() != "")
                        {
                            float _temp = Convert.ToSingle(tempDt.Rows[i]["可用余额"].ToString().Trim());
                        }
                        short? status = null; DateTime? validDate = null, expireDate = null;
                        // status stays null unless the cell has text. Validation has already
                        // required it to parse as a short.
                        if (tempDt.Rows[i]["有效"] != null && tempDt.Rows[i]["有效"].ToString().Trim() != "")
                        {
                            status = short.Parse(tempDt.Rows[i]["有效"].ToString().Trim());
                        }
                        // Validation guarantees both dates are present and parseable, so these
                        // conversions do not throw for a row that passed.
                        validDate = Convert.ToDateTime(tempDt.Rows[i]["发卡日期"].ToString().Trim());
                        expireDate = Convert.ToDateTime(tempDt.Rows[i]["失效日期"].ToString().Trim());
                        // The valid column is stored as the member state. InitRefresh and
                        // ReadMember read that state, where 3 disables buttons and only 1 opens
                        // the editor.
                        temp.TuMember._member_state = status;
                        temp.TuMember._grant_date = validDate;
                        temp.TuMember._invalid_date = expireDate;
                        temp.TuMember._create_time = DateTime.Now;


                        // The new member's id, returned by the combined member and guest save.
                        long _id;
                        try
                        {
                            // Saves the member and guest together from the reused temp object,
                            // which holds this row's values.
                            _id = UserConnect.SaveUMemberAndUGuest(temp.TuMember, temp.TuGuest);
                        }
                        catch (Exception)
                        {
                            // A row whose save throws is skipped, and the loop moves on to the
                            // next row.
                            continue;
                        }
                        // A negative id means the save failed, and the row gets no recharge or
                        // points entries.
                        if (_id > -1)
                        {
                            // The id is kept on the reused object, so SaveRecharge below works on
                            // this row's member.
                            temp.TuMember._id = _id;
                            // The account number is assigned by the service, so it is read back
                            // for the recharge and unit account entries.
                            var tem = UserConnect.SearchUMember(new TUMember() { _id = _id });
                            // If the read-back finds nothing, _acc_no keeps the previous row's
                            // value on the reused object.
                            if (tem.Count > 0)
                            {
                                temp.TuMember._acc_no = tem.First()._acc_no;
                            }
                            //添加充值记录（如果有充值金额），如果有充值金额，再加余额支付记录，计算期间扣减消费合计
                            decimal _recharge = tempDt.Rows[i]["充值金额"] == null ? 0 : tempDt.Rows[i]["充值金额"].ToString().Trim() == "" ? 0 : Convert.ToDecimal(tempDt.Rows[i]["充值金额"].ToString().Trim());
                            decimal _present = tempDt.Rows[i]["赠送金额"] == null ? 0 : tempDt.Rows[i]["赠送金额"].ToString().Trim() == "" ? 0 : Convert.ToDecimal(tempDt.Rows[i]["赠送金额"].ToString().Trim());
                            // Consumption is capped at recharge plus bonus, so the stored balance
                            // never goes negative. For example, recharge 100, bonus 20 and
                            // consumption 150 gives 120 consumed and a balance of 0.
                            decimal _sumpoint = temp.TuMember._total_consume.Value;
                            if (_sumpoint > _recharge + _present)//读取excel中的总消费
                                _sumpoint = _recharge + _present;
                            // No recharge entry is written when recharge plus bonus is 0. The
                            // member then keeps the zero balances set above.
                            if (_recharge + _present > 0)
                            {
                                // Records the recharge and the bonus in one call for the member
                                // just saved, using the account number read back above.
                                var ret = UserConnect.SaveRecharge(temp.TuMember, _recharge, _present, 1, null);//voucherNO传入为空
                                // Continues unless the two returned codes sum to -2 or less, for
                                // example both -1.
                                if (Convert.ToInt32(ret[0]) + Convert.ToInt32(ret[1]) > -2)
                                {
                                    //如果有消费记录
                                    long flag;
                                    // A receipt is written only when there is consumption left
                                    // after the cap.
                                    if (_sumpoint > 0)
                                    {
                                        // Imported consumption is booked as a single member-card
                                        // receipt in the current shift, for the whole consumed
                                        // amount.
                                        string curShift = HotelConnect.SearchHShiftNo();

                                        // Uses the account number as the order number, with the
                                        // current user as creator and the shift fetched above.
                                        flag = HotelConnect.SaveHUnitAccount(new THUnitAccount()
                                          {//会员卡收款记录
                                              _custom_acc = temp.TuMember._acc_no,
                                              _custom_type = (short)CustomType.Member,
                                              _card_no = temp.TuMember._card_no,
                                              _business_type = "YW-JS-SK-HYK",
                                              _business_detail = "会员卡收款",
                                              _order_no = temp.TuMember._acc_no,
                                              _time = DateTime.Now,
                                              _money = _sumpoint,
                                              _creater = User.GetUser()._user_id,
                                              _class_no = curShift,
                                          });
                                    }
                                    else
                                    {
                                        // With nothing consumed there is no receipt, so flag is 1
                                        // to allow the balance update.
                                        flag = 1;
                                    }
                                    // _id > -1 already holds in this branch. flag > 0 needs a
                                    // positive result from the receipt save, or the set 1 when
                                    // nothing was consumed.
                                    if (_id > -1 && flag > 0)
                                    {
                                        // Available balance and overage are both recharge + bonus
                                        // - consumption, for example 100 + 20 - 30 = 90. Frozen
                                        // money is 0.
                                        UserConnect.UpdateUMember(new TUMember()
                                        {
                                            _id = _id,
                                            _consume_money = _recharge + _present - _sumpoint,//可用余额
                                            _overage = _recharge + _present - _sumpoint,//余额
                                            _freeze_money = 0,//不存在冻结金额
                                            _total_consume = _sumpoint//合计消费
                                        });
                                    }
                                }
                            }
                            //如果有积分记录
                            if (temp.TuMember._total_score > 0)
                            {
                                // Imported total points become one positive entry, point type 3.
                                // Its money is the capped consumption.
                                MemberConnect.SavePointLog(new TMPointLog()
                                {
                                    _memberId = _id,
                                    _cardNumber = temp.TuMember._card_no,
                                    _point = temp.TuMember._total_score,
                                    _operator = User.GetUser()._user_id,
                                    _remark = "会员导入累计积分",
                                    _operateTime = DateTime.Now,
                                    _pointType = 3,//会员导入的积分，都是正积分
                                    _money = _sumpoint,
                                    _checkInTime = DateTime.Now,
                                    _checkOutTime = DateTime.Now,
                                }
                                    );
                            }
                            // Both points entries run whether or not a recharge was written. With
                            // no recharge and no bonus, the capped consumption is 0, so the points
                            // entry above carries money 0.
                            if (temp.TuMember._total_exchange > 0)
                            {
                                // Points already exchanged become one exchange entry with money 0.
                                // The operator is recorded by name here, while the points entry
                                // uses the user id.
                                MemberConnect.SaveMPointExchangeLog(
                                     new TMPointExchangeLog()
                                     {
                                         _cardNumber = temp.TuMember._card_no,
                                         _usePoint = temp.TuMember._total_exchange,
                                         _exchangeTime = DateTime.Now,
                                         _giftVoucher = "会员导入积分兑换",
                                         _money = 0,
                                         _operator = User.GetUser()._name,
                                         _memberId = _id,
                                     }
                                    );
                            }
                        }
                    }
                }
                // Set only after every row has been processed, including rows that were skipped.
                IsImportOk = true;
            }
            catch (Exception)
            {
                // Any exception escaping the loop, for example from a conversion or a recharge
                // call, stops at that row and reports failure.
                IsImportOk = false;
                saveOk = false;
            }
            // True when validation passed and the loop completed, even if some rows were skipped.
            return saveOk;
        }
        #endregion

        #endregion

        #region INavigationAware 成员

        /// <summary>
        /// Always true, so Prism reuses this instance and keeps its search state when the screen is
        /// navigated to again.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Leaving the screen does no cleanup.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// In the linked version, a user without a hotel code gets the group view: the element is
        /// collapsed and IsLink is true. Users with a hotel code, and users outside the linked
        /// version, get it visible and IsLink false. _IsLink is written to the field directly, so
        /// bindings to IsLink get no change notification.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Read on each arrival, so the visibility and group flags follow the current user and
            // version every time the screen is shown.
            bool isLink = HotelConnect.IsLinkHotelVesion();
            if (isLink)//连锁版
            {
                // Collapsed first and shown again below only when the user has a hotel code.
                IsVisibility = Visibility.Collapsed;
                _IsLink = true;
                if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    IsVisibility = Visibility.Visible;
                    _IsLink = false;
                }
            }
            else
            {
                // Unlinked version: the element is visible and the group flag is off.
                IsVisibility = Visibility.Visible;
                _IsLink = false;
            }
        }
        #endregion

        #region 读卡
        /// <summary>
        /// 读取会员卡
        /// </summary>
        public DelegateCommand<object> ReadMemberNoCommand
        {
            // A new command is built on every read of the property.
            get { return new DelegateCommand<object>(this.ReadMember, this.CanReadMember); }
        }

        /// <summary>
        /// Card reading can run at any time; no state disables it.
        /// </summary>
        private bool CanReadMember(object o)
        {
            return true;
        }

        /// <summary>
        /// Reads a card and opens the member editor. It stops with a message when the card support
        /// file is missing, when no member has that card number, or when the member's state is not
        /// 1. Any read result other than "Success" does nothing.
        /// </summary>
        private void ReadMember(object o)
        {
            string ret;
            var MemberFileNotExists = McardInterface.FileExists();
            if (!MemberFileNotExists)
            {
                var temp = new EventHandlerArgs();
                temp.Message = Constants.MemberFileNotExists;
                CustomShowMessage.ShowMessage(null, temp);
                return;
            }
            // ret receives the read status. The card number is used only when ret equals "Success"
            // exactly.
            string cardNo = McardInterface.ReadCard(out ret);

            if (ret.Equals("Success"))
            {
                // Matches on card number alone, with no hotel filter. The query below adds the
                // hotel filter.
                var list = UserConnect.SearchUMember(new TUMember { _card_no = cardNo });
                // The card number is shown even when no member matches it.
                ReadCardNo = cardNo;
                if (list.Count() <= 0)
                {
                    var temp = new EventHandlerArgs();
                    temp.Message = "没有会员信息！";
                    CustomShowMessage.ShowMessage(null, temp);
                    return;
                }
                else
                {
                    // The editor is created before the checks below, and it is shown only when
                    // they all pass.
                    AddAndEidtMember addAndEidtMember = new AddAndEidtMember();
                    // Narrows to this user's hotel, and matches the archive number and id of the
                    // first member found by card.
                    var tempObc = UserConnect.QueryUMemberAndGuest(new TUMember()
                    {
                        _hotel_code=User.GetUser()._hotel_code,
                        _archives_no = list.First()._archives_no,
                        _id = list.First()._id,
                    });
                    // The member exists by card but not within this hotel's member and guest
                    // query, so nothing opens.
                    if (!tempObc.Any())
                    {
                        return;
                    }
                    // Only state 1 opens the editor. Other states, such as 0, 2 or 3, show the
                    // ISVAILD message instead.
                    if (tempObc[0].TuMember._member_state != 1)
                    {
                        var temp = new EventHandlerArgs();
                        temp.Message = Constants.ISVAILD;
                        CustomShowMessage.ShowMessage(null, temp);
                        return;
                    }
                    // Opens the editor for the first matching member and guest record, passing
                    // false and "0" as fixed arguments.
                    addAndEidtMember.Init(tempObc[0], false, "0");
                    addAndEidtMember.ShowDialog();
                }
            }

        }
        /// <summary>
        /// 读卡显示会员卡
        /// </summary>
        public string ReadCardNo
        {
            get { return _readCardNo; }
            set
            {
                // The bound card number field. ReadMember writes it after each successful read.
                _readCardNo = value;
                RaisePropertyChanged("ReadCardNo");
            }
        }
        /// <summary>
        /// Placeholder text shown until a card has been read.
        /// </summary>
        private string _readCardNo = "会员卡号";

        #endregion

        #region 导出数据
        /// <summary>
        /// 导出数据
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            // A new command object is built each time the property is read, and it can always
            // execute.
            get { return new DelegateCommand<object>(this.ExecExport, this.CanExecExport); }
        }

        private bool CanExecExport(object o)
        {
            return true;
        }

        private void ExecExport(object o)
        {
            // The command parameter is ignored.
            ExportData();
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        void ExportData()
        {
            //创建Excel文件的对象
            var exportor = new ExportToExcelByNPOI<MemberAndGuest, List<MemberAndGuest>>();

            //添加一个Sheet
            bool ret = exportor.SetSavePath("会员信息查询");
            // When SetSavePath returns false, nothing is queried or written.
            if (ret)
            {
                //设置导出格式

                exportor.customExportData = CreateDic();

                //导出已查询数据

                if (string.IsNullOrEmpty(SearchText))
                {
                    // Empty search text exports every member for this hotel in batches of 1000,
                    // not just the page on screen.
                    IsBusy = true;
                    BusyContent = Constants.TOOLEXPORTALL;
                    // Batch number. It is passed as the page index and also sets the start row,
                    // 1000 × (execount − 1).
                    int execount = 1;
                    // Loop flag, cleared by the short-batch test or by GenerateExcel through its
                    // ref parameter.
                    bool flag = true;
                    AsyncLoadData load = new AsyncLoadData();
                    load.LoadData(()=>
                    {
                        // Batch n starts at row 1000 × (n − 1), so batch 3 starts at 2000. A batch
                        // shorter than 1000 marks the last one. If the total is an exact multiple
                        // of 1000, one more, empty, batch is fetched and written. GenerateExcel
                        // can also clear flag through its ref parameter to stop the loop.
                        while (flag)
                        {
                            // Each batch is a new query for page execount and does not touch Page.
                            exportor.dataToExport = CreateExportDataSoure(execount);
                            //这一步是预判断，如果导出的数量是小于页大小，那么久代表全部导出完成
                            if (exportor.dataToExport.Count < 1000)
                            {
                                flag = false;
                            }
                            //多次导出追加数据
                            exportor.GenerateExcel(DataTransformFunc, (1000 * (execount - 1)), !flag, ref flag);
                            // Advances to the next page index for the next query.
                            execount++;
                        }
                    },()=>
                    {
                        // Busy state is cleared by the completion callback after the batch loop
                        // ends.
                        IsBusy = false;
                        BusyContent = Constants.TOOLTIPSLEEP;
                    }
                    );
                }
                else
                {
                    // With search text, only the page that matches the current search is exported,
                    // chosen by the same rules as ExcuteSearchCommand.
                    exportor.dataToExport = CreateExportDataSoure();
                    // Writes the whole list in one call, with the same value transform as the
                    // batched path.
                    exportor.GenerateExcel(DataTransformFunc);
                }
            }

        }

        /// <summary>
        /// 导出特殊数据处理规则
        /// </summary>
        /// <param name="nane"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        object DataTransformFunc(string nane, object value)
        {
            // Values pass through unchanged, except the member state, which becomes a label.
            object temp = null;
            switch (nane)
            {
                // The key matches the property path used in CreateDic.
                case "TuMember._member_state":
                    // Unboxing to short assumes the state arrives as a boxed short. A null state
                    // throws here.
                    if ((short)value == 0)
                    {
                        temp = "无效";
                    }
                    else if ((short)value == 1)
                    {
                        temp = "正常";
                    }
                    else if ((short)value == 2)
                    {
                        temp = "已挂失";
                    }
                    else if ((short)value == 3)
                    {
                        temp = "已注销";
                    }

                    // A state outside 0 to 3 leaves temp null, so null is returned for that cell.
                    break;
                default:
                    // Every other column is passed on as it is.
                    temp = value;
                    break;
            }
            return temp;
        }

        /// <summary>
        /// 创建表列自定义名字
        /// </summary>
        Dictionary<string, string> CreateDic()
        {
            // Maps property paths on MemberAndGuest, with a dot for nested members, to column
            // headers. "TuMember._member_state" is also the key that DataTransformFunc converts.
            return new Dictionary<string, string>
                       {
                           {"TuMember._card_no", "卡号"},
                            {"TuGuest._name", "姓名"},

                            {"HotelName", "发卡酒店"},
                            
                           {"TuMemberType._type_name", "卡类型"},
                           {"TuMember._tel", "手机号"},                          
                           {"TuMember._total_recharge", "充值金额"},
                           {"TuMember._present", "赠送金额"},
                           {"TuMember._total_money", "充值赠送合计"},
                           {"TuMember._freeze_money", "冻结金额"},
                           {"TuMember._consume_money", "可用余额"},
                           {"TuMember._total_consume", "消费合计"},                         
                           {"TuMember._total_score", "累计积分"},
                           {"TuMember._total_exchange", "已兑换积分"},
                           {"TuMember._remain_point", "剩余积分"},
                           {"SaleMan","销售员"},                          
                           {"TuMember._member_state", "卡状态"},
                           {"TuMember._grant_date", "发卡日期"},
                           {"TuGuest._cert_no", "证件号"},
                           {"TuMember._invalid_date", "失效日期"}
                           
                       };
        }

        /// <summary>
        /// 生成导出数据(自定义数据源)
        /// </summary>
        /// <returns></returns>
        List<MemberAndGuest> CreateExportDataSoure()
        {
            // Rows collected for export. They are the Page rows themselves, not copies.
            List<MemberAndGuest> list = new List<MemberAndGuest>();
            // The hotel code scopes the export query just as it scopes the on-screen search.
            var _hotelCode = User.GetUser()._hotel_code;
            //会员列表查询
            var stationEarch = new TUMember();
            stationEarch._hotel_code = _hotelCode;
            var hotelList = new List<THHotel>();

            //强制查询
            bool isLink = HotelConnect.IsLinkHotelVesion();
            // Same branching as ExcuteSearchCommand. Page is replaced and raises its change, but
            // MemberAndGuestObc is not republished and InitRefresh does not run.
            if (isLink)
            {
                if (string.IsNullOrEmpty(_hotelCode))
                {
                    stationEarch._card_no = SearchText;
                    Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
                }
                else
                {
                    string searLikeOrExact = HotelConnect.LS_SearchHSysConstant(new THSysConstant()
                    {
                        _code = Constants.HYEXACTCX,
                    }).FirstOrDefault()._first_value;
                    if (searLikeOrExact == "0")
                    {
                        stationEarch._card_no = SearchText;
                        Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
                    }
                    else if (searLikeOrExact == "1")
                    {
                        stationEarch._name = SearchText;
                        if (!string.IsNullOrWhiteSpace(SearchText))
                        {
                            Page = UserConnect.QueryUMemberList(stationEarch,
                       new PageUtil()
                       {
                           _pageIndex = Constants.PageIndex,
                           _pagesize = Constants.Pagesize,
                       });
                        }
                    }
                }
            }
            else
            {
                stationEarch._card_no = SearchText;
                Page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = Constants.PageIndex,
                            _pagesize = Constants.Pagesize,
                        });
            }


            // Count() and ElementAt both read the current Page.List, so the loop covers every row
            // of the page just fetched.
            for (int i = 0; i < Page.List.Count(); i++)
            {
                // The new object is replaced on the next line by the row from Page.
                var temp = new MemberAndGuest();
                // Rows are the Page objects themselves, so the lookups below also change the rows
                // shown on screen.
                temp = Page.List.ElementAt(i);

                //卡类型

                temp.TuMemberType = TuMemberTypeObc.FirstOrDefault(x =>
                {
                    // When no type code matches, TuMemberType is set to null for that row, whereas
                    // InitRefresh keeps the old value.
                    return x._type_code == temp.TuMember._member_type;
                });
                //销售员
                var sale = ThUserObc.FirstOrDefault(x => { return x._user_id == temp.TuMember._salesman; });

                // An unknown salesman gives an empty name, as it does on screen.
                if (sale == null)
                {
                    temp.SaleMan = "";
                }
                else
                {
                    temp.SaleMan = sale._name;
                }
                // Group members show the chain name, as in InitRefresh.
                if (temp.TuMember._isgroup == 1)//集团用户
                {
                    temp.HotelName = LinkUtils.SearchLinkInfo()._link_name;
                }
                else
                {
                    // A hotel code missing from the link info gives an empty hotel name.
                    temp.HotelName = LinkUtils.SearchLinkInfo().Hotels.Where(x => x.hotel_code == temp.TuMember._hotel_code).Select(x => x.name).FirstOrDefault() ?? string.Empty;
                }

                // Rows are added in Page order, so the export keeps the on-screen order.
                list.Add(temp);
            }
            // The list holds the same objects as Page.List.
            return list;
        }

        /// <summary>
        /// 生成导出数据(自定义数据源，分批次)
        /// </summary>
        /// <returns></returns>
        List<MemberAndGuest> CreateExportDataSoure(int exportCount)
        {
            // One batch of export rows.
            List<MemberAndGuest> list = new List<MemberAndGuest>();
            var _hotelCode = User.GetUser()._hotel_code;
            //会员列表查询
            var stationEarch = new TUMember();
            // Only the hotel code filters this query; SearchText is not used, which matches the
            // empty-search path that calls this overload.
            stationEarch._hotel_code = _hotelCode;

            // The page index is the batch number from ExportData, starting at 1. The fixed size of
            // 1000 must match the size that ExportData's end test compares against.
            var page = UserConnect.QueryUMemberList(stationEarch,
                        new PageUtil()
                        {
                            _pageIndex = exportCount,
                            _pagesize = 1000,
                        });

            // Each row gets the same type, salesman and hotel-name lookups as in the single-page
            // builder.
            for (int i = 0; i < page.List.Count(); i++)
            {
                var temp = new MemberAndGuest();
                // The row objects come from the local page, so the on-screen Page is not touched.
                temp = page.List.ElementAt(i);

                //卡类型

                temp.TuMemberType = TuMemberTypeObc.FirstOrDefault(x =>
                {
                    // When no type code matches, TuMemberType is set to null for that row.
                    return x._type_code == temp.TuMember._member_type;
                });
                //销售员
                var sale = ThUserObc.FirstOrDefault(x => { return x._user_id == temp.TuMember._salesman; });

                // An unknown salesman gives an empty name.
                if (sale == null)
                {
                    temp.SaleMan = "";
                }
                else
                {
                    temp.SaleMan = sale._name;
                }
                // Group members show the chain name; other members show their own hotel's name, or
                // an empty string.
                if (temp.TuMember._isgroup == 1)//集团用户
                {
                    temp.HotelName = LinkUtils.SearchLinkInfo()._link_name;
                }
                else
                {
                    temp.HotelName = LinkUtils.SearchLinkInfo().Hotels.Where(x => x.hotel_code == temp.TuMember._hotel_code).Select(x => x.name).FirstOrDefault() ?? string.Empty;
                }

                list.Add(temp);
            }
            // Returns the batch, which may be empty when the member count is an exact multiple of
            // 1000.
            return list;
        }
        #endregion

        #region 持卡人消费详情
        /// <summary>
        /// Loads member-card receipts for the card number and member type. The query passes no
        /// paging argument.
        /// </summary>
        internal void GetCardConsumeDetailObc(MemberAndGuest memberAndGuest)
        {
            try
            {
                // This TUMember is the MemberService type, not the UserService alias used
                // elsewhere. It carries the card number in _CardNos and limits results to the
                // member-card receipt project.
                var stationEarch = new Model.MemberService.TUMember()
                {
                    _CardNos = memberAndGuest.TuMember._card_no,
                    _member_type = memberAndGuest.TuMember._member_type,
                    _project_name = Constants.YYXM_JS_SK_HYK
                   
                   
                };
                var page = MemberConnect.QueryTuMembeCardConsume(stationEarch,null);
                // Only the list of the returned page is kept, and it replaces the tab collection.
                memberAndGuest.CardConsumeDetailObc = page.List;
            }
            catch (Exception e)
            {
                // The error text is shown and the tab keeps its previous contents.
                var temp = new EventHandlerArgs();
                temp.Message = e.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }
        #endregion

        #region 查询积分兑换房间详情
        /// <summary>
        /// Loads room-exchange-by-points entries matched on account number and member name.
        /// </summary>
        internal void GetPointExchRoomDetailObc(MemberAndGuest memberAndGuest)
        {
            try
            {
                // Entries are matched on account number and member name together.
                var stationEarch = new THEventPointExchRoomLog()
                {
                    _acc_no = memberAndGuest.TuMember._acc_no,
                    _vip_name = memberAndGuest.TuMember._name                 
                };
                // null is passed for paging, as in the card consume query.
                var page = HotelConnect.QueryTHEventPointExchRoomLog(stationEarch, null);
                // Only the list of the returned page is kept, and it replaces the tab collection.
                memberAndGuest.PointExchRoomDetailObc = page.List;
            }
            catch (Exception e)
            {
                // The error text is shown and the tab keeps its previous contents.
                var temp = new EventHandlerArgs();
                temp.Message = e.Message;
                CustomShowMessage.ShowMessage(null, temp);
            }
        }
        #endregion
    }
}
