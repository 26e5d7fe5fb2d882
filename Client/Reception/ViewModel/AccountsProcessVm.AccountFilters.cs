/*
 * Builds the filter and selection logic of the accounts screen's view model, plus the bindable
 * properties it feeds. OriThAccountsList is the source. ExecShowSelect rebuilds ThAccountsList
 * from it, either whole or without entries whose transfer, split or merge state is "0" or "1". For
 * group orders (groupMark "2"), GetCount then tallies the entries into five categories and writes
 * the label strings, and SetSelect ticks the categories that fit the order type. SetSelect sets
 * each matching entry's IsCheck and keeps SelectedAccountsItems in step with it. ExecMoveCommand
 * removes an auto-billing entry and recomputes totals by GroupMark, and Savehandle writes an order
 * back through the user service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LightMessenger = GalaSoft.MvvmLight.Messaging.Messenger;

using Common.ViewModelBase;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Model.UserModels;
using Model.HotelService;
using Model.HotelModels;
using System.Data;
using Model.ServiceConnect;
using Common;
using Model.UserService;
using System.Windows.Controls;
using Common.Help;
using System.Windows.Media.Imaging;
using Common.Event;
namespace Reception.ViewModel
{
  public partial class AccountsProcessVm:BaseViewModel
    {
      #region 参数定义
        /// <summary>
        /// Entries currently ticked in the account list; SetSelect and ExecMoveCommand add to and
        /// remove from it directly, so they change the existing collection rather than replacing
        /// it.
        /// </summary>
        public ObservableCollection<Accounts> SelectedAccountsItems {
            get { return _SelectedAccountsItems; }
            set { _SelectedAccountsItems = value;
            this.RaisePropertyChanged("SelectedAccountsItems");
            }
        }
        public ObservableCollection<Accounts> ThAccountsYe
        {
            // Created empty on first read, so bindings never see null even if nothing was
            // assigned.
            get { return _thAccountsYe ?? (_thAccountsYe = new ObservableCollection<Accounts>()); }
            set { _thAccountsYe = value;
                this.RaisePropertyChanged("ThAccountsYe");
            }
        }
        public Model.RoomMaxStateModel MaxStateModel
        {
            get { return _maxstatemodel; }
            set { _maxstatemodel = value; this.RaisePropertyChanged("MaxStateModel"); }
        }
        public Visibility IsTeam {
            // For a team order (GroupMark "2") the getter forces the stored value to Visible
            // without raising a change notice; for other orders it returns whatever was last set.
            get {
                if (AccountsOrders.GroupMark == "2")
                {
                    _isTeam = Visibility.Visible;
                }
                return _isTeam;
            }
            set {
                _isTeam = value;
                this.RaisePropertyChanged("IsTeam");
            }
        }

        /// <summary>
        /// 新查看账务界面中，新增那一行账务
        /// </summary>
       public THAccounts AddHAccounts {
            // Lazily created so the add-row bindings always have an object to write into.
            get { return _addHAccounts ?? (_addHAccounts = new THAccounts()); }
            set { _addHAccounts = value;
                this.RaisePropertyChanged("AddHAccounts");
            }
        }
         public BitmapImage GuestImage
       {
           get
           {
               return guestImage;
           }
           set
           {
               guestImage = value;
               this.RaisePropertyChanged("GuestImage");
           }
       }
         public string RoomPriceTip
         {
             get { return _RoomPriceTip; }
             set {
                 _RoomPriceTip = value;
                 this.RaisePropertyChanged("RoomPriceTip");
             }
         }
         public string RoomPriceInfo
         {
             get { return _RoomPriceInfo; }
             set
             {
                 _RoomPriceInfo = value;
                 this.RaisePropertyChanged("RoomPriceInfo");
             }
         }
         public Visibility YsqVisibility
         {
             get { return _YsqVisibility; }
             set {
                 _YsqVisibility = value;
                 this.RaisePropertyChanged("YsqVisibility");
             }
         }
         public Visibility GfeVisibility
         {
             get { return _GfeVisibility; }
             set {
                 _GfeVisibility = value;
                 this.RaisePropertyChanged("GfeVisibility");
             }
         }
       #endregion
        #region 功能请求

        #region 移除自动计费账
        /// <summary>
        /// 移除自动计费账
        /// </summary>
        public DelegateCommand MoveAccounts
      {
          // A new command object is built on every read; CanMoveCommand always allows it.
          get 
          {
              return new DelegateCommand(ExecMoveCommand, CanMoveCommand);
          }
      }
        public void ExecMoveCommand()
      {
          // Starts as an empty object so tac is never null below even when ThAccountsList is
          // empty.
          Accounts tac = new Accounts();
          string tcguid = null;
          // Without the auto-billing cancel permission the method stops here and nothing is
          // removed or recomputed.
          if (!Common.User.VerifyRolePerm(Constants.TSQX0053))
          {
              Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "该用户没有取消自动计费权限！" });
              return ;
          }
          // Stops at the first entry whose IsAuto is "yes". The break is needed because Remove
          // shifts the following items under the index.
          for (int shislist = 0; shislist < ThAccountsList.Count; shislist++)
          {
              tac = ThAccountsList[shislist];
              tcguid = tac.IsAuto;
              if (tcguid == "yes")
              {
                  // The removed amount is kept in removeMoney and passed on to the alliance
                  // recomputation below.
                  removeMoney = tac._money;
                  ThAccountsList.Remove(tac);
                  SelectedAccountsItems.Remove(tac);
                  break;
              }
          }
          // GroupMark picks how the totals are rebuilt: "1" recomputes alliance statistics with
          // the removed amount, "2" recomputes team accounts, and any other value recomputes a
          // single order. The last two receive the order's RelaCode and the _no and IsAuto of tac,
          // the entry the loop stopped on.
          if (AccountsOrders.GroupMark == "1")
          {
              GetAllianceAccStat(AccountsOrders, removeMoney);
          }
          else if (AccountsOrders.GroupMark == "2")
          {
              ComputeTeamAccAndStat(new THAccounts()
              {
                  _rela_code = AccountsOrders.RelaCode,
                  _no = tac._no,
                  _is_auto = tac.IsAuto
              });
          }
          else
          {
              ComputeSingleAccAndStat(new THAccounts() {
                  _rela_code = AccountsOrders.RelaCode,
                  _no = tac._no,
                  _is_auto = tac.IsAuto
              });
          }
          // Set after the recomputation regardless of which branch ran or whether an entry was
          // found.
          AccountsOrders._cancel_auto = "yes";
      }
      /// <summary>
      /// Always true, so the command is never disabled.
      /// </summary>
      private bool CanMoveCommand()
      {
          return true;;
      }
      #endregion

        #region 保存订单排房状态

        /// <summary>
        /// Clears the room-arrangement state on the passed order, copies its fields into a TUOrder
        /// and sends it to the user service. Returns true only when the service answers with
        /// Constants.SUCCESS.
        /// </summary>
        public bool Savehandle(AccountsOrder Accountsorder)
        {
            bool result = false;
            try
            {
                // These two resets change the caller's own AccountsOrder object before the copy,
                // so the caller sees "0" and an empty remark even if the save then fails.
                Accountsorder._room_manage_state = "0";
                Accountsorder._room_manage_remark = string.Empty;
                TUOrder _accountsorder = new TUOrder()
                {
                    _id = Accountsorder._id,
                    _order_no = Accountsorder._order_no,
                    _hotelcode = Accountsorder._hotelcode,
                    _name = Accountsorder._name,
                    _spell = Accountsorder._spell,
                    _cred_type_code = Accountsorder._cred_type_code,
                    _cred_no = Accountsorder._cred_no,
                    _email = Accountsorder._email,
                    _room_no = Accountsorder._room_no,
                    _room_type_code = Accountsorder._room_type_code,
                    _standard_type = Accountsorder._standard_type,
                    _standard = Accountsorder._standard,
                    _price = Accountsorder._price,
                    _market_type = Accountsorder._market_type,
                    _channel = Accountsorder._channel,
                    _check_in_time = Accountsorder._check_in_time,
                    _due_check_out_time = Accountsorder._due_check_out_time,
                    _days = Accountsorder._days,
                    _secrecy = Accountsorder._secrecy,
                    _address = Accountsorder._address,
                    _others = Accountsorder._others,
                    _call_level = Accountsorder._call_level,
                    _account_to = Accountsorder._account_to,
                    _free_talk = Accountsorder._free_talk,
                    _create_time = Accountsorder._create_time,
                    _member_acc_no = Accountsorder._member_acc_no,
                    _unit_acc_no = Accountsorder._unit_acc_no,
                    _in_class_no = Accountsorder._in_class_no,
                    _in_creater = Accountsorder._in_creater,
                    _salesman = Accountsorder._salesman,
                    _invoice_no = Accountsorder._invoice_no,
                    _park_no = Accountsorder._park_no,
                    _need_breakfast = Accountsorder._need_breakfast,
                    _breakfast = Accountsorder._breakfast,
                    _remark = Accountsorder._remark,
                    _activity_code = Accountsorder._activity_code,
                    _guarantee_no = Accountsorder._guarantee_no,
                    _archives_no = Accountsorder._archives_no,
                    _medi_code = Accountsorder._medi_code,
                    _room_manage_state = Accountsorder._room_manage_state,
                    _room_manage_remark = Accountsorder._room_manage_remark,
                    _rela_code = Accountsorder._rela_code,
                };
                // The service either updates or inserts the order; the string it returns is
                // compared to the shared success constant.
                string result_add = Model.ServiceConnect.UserConnect.UpdateorAddUOrder(_accountsorder);
                if (result_add == Common.Constants.SUCCESS)
                {
                    result = true;
                }
                return result;
            }
            catch (Exception)
            {

                // Any exception during the copy or the service call is swallowed and reported only
                // as false.
                return false;
            }


        }

        #endregion
        #endregion
      #region 账务界面过滤筛选请求
        #region 账务筛选
      public DelegateCommand<Object> SelectCommand
      {
          get {
              // Bound to the category checkboxes; the checkbox itself arrives as the command
              // parameter.
              return new DelegateCommand<object>(ExecSelect, CanExecSelect);
          }
      }
        private void ExecSelect(object o)
        {
            // The parameter must be a CheckBox with non-null Content and a definite checked state.
            // Its text picks the category and IsChecked.Value decides whether to tick or untick.
            var _cbx = o as CheckBox;
            this.SetSelect(_cbx.Content.ToString(), _cbx.IsChecked.Value);
        }
        /// <summary>
        /// 获取每次查询后，需要重新统计团队账，公付账等数目
        /// </summary>
        private void GetCount()
        {
            // All five counters restart at zero, so each call reflects only the current
            // ThAccountsList.
            TeamAccNum = 0;
            RoomOutAccNum = 0;
            PayOutNum = 0;
            PayInNum = 0;
            RoomInAccNum = 0;
            // Each entry is counted at most once: the first matching test ends that entry's pass
            // with continue, so the order of the tests settles overlaps. Entries that match none
            // of the tests are not counted.
            foreach (var _thacc in ThAccountsList)
            {

                // Team entry: no room number, not a GFC/GFR business type, and a business type
                // containing "YW-JS-" or "YW-SR-". For example, an entry with empty _room_no and
                // type "YW-SR-01" adds one to TeamAccNum.
                if (string.IsNullOrEmpty(_thacc._room_no) && (!_thacc._business_type.Contains("GFC") && !_thacc._business_type.Contains("GFR")))
                {
                    if (_thacc._business_type.Contains("YW-JS-") || _thacc._business_type.Contains("YW-SR-"))
                    {
                        TeamAccNum += 1;
                        continue;
                    }
                }

                // Room public-pay entry: has a room, type contains "YW-SR-", and IsMalePay is
                // exactly "是".
                if (!string.IsNullOrEmpty(_thacc._room_no) && _thacc._business_type.Contains("YW-SR-") && "是".Equals(_thacc.IsMalePay))
                {
                    RoomOutAccNum += 1;
                    continue;
                }


                // Any remaining entry whose type contains "GFC" counts as pay-out, even if it also
                // contains "GFR", because this test runs first.
                if (_thacc._business_type.Contains("GFC"))
                {
                    PayOutNum += 1;
                    continue;
                }
                if (_thacc._business_type.Contains("GFR"))
                {
                    PayInNum += 1;
                    continue;
                }

                // Room self-pay entry: has a room, no GFC/GFR, a "YW-SR-" or "YW-JS-" type, and
                // IsMalePay is anything other than "是", including null.
                if (!string.IsNullOrEmpty(_thacc._room_no) && !_thacc._business_type.Contains("GFR") && !_thacc._business_type.Contains("GFC"))
                {
                    if (_thacc._business_type.Contains("YW-SR-") || _thacc._business_type.Contains("YW-JS-"))
                    {
                        if (!"是".Equals(_thacc.IsMalePay))
                        {
                            RoomInAccNum += 1;
                        }
                    }
                }

            }
            // Labels take the form name plus count in brackets, e.g. three team entries give
            // "团队账(3)". SetSelect finds its category by searching for these names with Contains,
            // so label text with the count appended still matches.
            TeamAcc = "团队账(" + TeamAccNum + ")";
            RoomOutAcc = "房间公付账(" + RoomOutAccNum + ")";
            PayIn = "公付入账(" + PayInNum + ")";
            PayOut = "公付出账(" + PayOutNum + ")";
            RoomInAcc = "房间自付账(" + RoomInAccNum + ")";
        }
        /// <summary>
        /// Ticks or unticks every ThAccountsList entry of one category. The tests match those in
        /// GetCount, so the same entries that were counted are selected. Ticking appends each match
        /// to SelectedAccountsItems without checking whether it is already there. Unticking removes
        /// one occurrence.
        /// </summary>
        private void SetSelect(string type,bool ischeck)
        {
            // Branches are tested in this order and only the first name found in type is used;
            // text that matches no name changes nothing.
            if (type.Contains("团队账"))
            {
                foreach (var _thacc in ThAccountsList)
                {
                    if (string.IsNullOrEmpty(_thacc._room_no) && (!_thacc._business_type.Contains("GFC") && !_thacc._business_type.Contains("GFR")))
                    {
                        if (_thacc._business_type.Contains("YW-JS-") || _thacc._business_type.Contains("YW-SR-"))
                        {
                            if (ischeck)
                            {
                                _thacc.IsCheck = true;
                                SelectedAccountsItems.Add(_thacc);
                            }
                            else
                            {
                                _thacc.IsCheck = false;
                                SelectedAccountsItems.Remove(_thacc);
                            }
                        }
                    }
                }
            }

            else if (type.Contains("房间公付账"))
            {
                foreach (var _thacc in ThAccountsList)
                {
                    if (!string.IsNullOrEmpty(_thacc._room_no) && _thacc._business_type.Contains("YW-SR-") && "是".Equals(_thacc.IsMalePay))
                    {
                        if (ischeck)
                        {
                            _thacc.IsCheck = true;
                            SelectedAccountsItems.Add(_thacc);
                        }
                        else
                        {
                            _thacc.IsCheck = false;
                            SelectedAccountsItems.Remove(_thacc);
                        }
                    }
                }
            }

            else if (type.Contains("公付出账"))
            {
                foreach (var _thacc in ThAccountsList)
                {
                    if (_thacc._business_type.Contains("GFC"))
                    {
                        // Pay-out entries whose _red equals 1 are left untouched by both ticking
                        // and unticking.
                        if (_thacc._red != 1||null == _thacc._red)
                        {
                            if (ischeck)
                            {
                                _thacc.IsCheck = true;
                                SelectedAccountsItems.Add(_thacc);
                            }
                            else
                            {
                                _thacc.IsCheck = false;
                                SelectedAccountsItems.Remove(_thacc);
                            }
                        }

                    }
                }
            }

            else if (type.Contains("公付入账"))
            {
                foreach (var _thacc in ThAccountsList)
                {

                    // Every entry whose type contains "GFR" is affected, with no room or IsMalePay
                    // condition.
                    if (_thacc._business_type.Contains("GFR"))
                    {
                        if (ischeck)
                        {
                            _thacc.IsCheck = true;
                            SelectedAccountsItems.Add(_thacc);
                        }
                        else
                        {
                            _thacc.IsCheck = false;
                            SelectedAccountsItems.Remove(_thacc);
                        }

                    }
                }
            }

            else if (type.Contains("房间自付账"))
            {
                foreach (var _thacc in ThAccountsList)
                {
                    // Same three-part test as the self-pay count in GetCount: has a room, no
                    // GFC/GFR, a "YW-SR-"/"YW-JS-" type, and IsMalePay not "是".
                    if (!string.IsNullOrEmpty(_thacc._room_no) && !_thacc._business_type.Contains("GFR") && !_thacc._business_type.Contains("GFC"))
                    {
                        if (_thacc._business_type.Contains("YW-SR-") || _thacc._business_type.Contains("YW-JS-"))
                        {
                            if (!"是".Equals(_thacc.IsMalePay))
                            {
                                if (ischeck)
                                {
                                    _thacc.IsCheck = true;
                                    SelectedAccountsItems.Add(_thacc);
                                }
                                else
                                {
                                    _thacc.IsCheck = false;
                                    SelectedAccountsItems.Remove(_thacc);
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Always true, so the category checkboxes are never disabled by the command.
        /// </summary>
        private bool CanExecSelect(object o)
        {

            return true;
        }
        public Visibility IsRoom
        {
            get
            {
                // For the main order of a team (GroupMark "2", MainMark "1"), reading IsRoom sets
                // the field behind IsTeamAcc to Visible, with no change notice. The value returned
                // is the separately stored room visibility.
                if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark == "1")
                {
                    _is_team_acc = Visibility.Visible;
                }
                return _is_room;
            }
            set
            {
                _is_room = value;
                this.RaisePropertyChanged("IsRoom");
            }
        }
        public Visibility IsTeamAcc
        {
            get
            {

                return _is_team_acc;
            }
            set
            {
                _is_team_acc = value;
                this.RaisePropertyChanged("IsTeamAcc");
            }
        }
        public Visibility IsAll
        {
            get
            {
                return _is_all;
            }
            set
            {
                _is_all = value;
                this.RaisePropertyChanged("IsAll");
            }
        }
        #endregion
        #region 定义属性

        /// <summary>
        /// The five is_check flags are plain bindable booleans; this part only stores and announces
        /// them.
        /// </summary>
        public bool is_check_one
        {
            get { return _is_check_one; }
            set { _is_check_one = value;
            this.RaisePropertyChanged("is_check_one");
            }
        }

        public bool is_check_two
        {
            get { return _is_check_two; }
            set { _is_check_two = value;
            this.RaisePropertyChanged("is_check_two");
            }
        }
        public bool is_check_three
        {
            get { return _is_check_three; }
            set { _is_check_three = value;
            this.RaisePropertyChanged("is_check_three");
            }
        }
        public bool is_check_four
        {
            get { return _is_check_four; }
            set { _is_check_four = value;
            this.RaisePropertyChanged("is_check_four");
            }
        }

        public bool is_check_five
        {
            get { return _is_check_five; }
            set
            {
                _is_check_five = value;
                this.RaisePropertyChanged("is_check_five");
            }
        }

        /// <summary>
        /// 团队账
        /// </summary>
        public string TeamAcc { get { return _teamacc; } set { _teamacc = value; this.RaisePropertyChanged("TeamAcc"); } }
        /// <summary>
        /// 公付账
        /// </summary>
        public string RoomOutAcc { get { return _roomoutacc; } set { _roomoutacc = value; this.RaisePropertyChanged("RoomOutAcc"); } }
        /// <summary>
        /// 自付账
        /// </summary>
        public string RoomInAcc { get { return _roominacc; } set { _roominacc = value; this.RaisePropertyChanged("RoomInAcc"); } }

        /// <summary>
        /// 公付入账
        /// </summary>
        public string PayIn { get { return _payin; } set { _payin = value; this.RaisePropertyChanged("PayIn"); } }

        /// <summary>
        /// 公付出账
        /// </summary>
        public string PayOut { get { return _payout; } set { _payout = value; this.RaisePropertyChanged("PayOut"); } }

        /// <summary>
        /// Raw counts written by GetCount; the matching label strings above are rebuilt from them
        /// at the end of the same call.
        /// </summary>
        public int TeamAccNum { get { return _teamaccnum; } set { _teamaccnum = value; this.RaisePropertyChanged("TeamAccNum"); } }
        public int RoomOutAccNum { get { return _roomoutaccnum; } set { _roomoutaccnum = value; this.RaisePropertyChanged("RoomOutAccNum"); } }
        public int RoomInAccNum { get { return _roominaccnum; } set { _roominaccnum = value; this.RaisePropertyChanged("RoomInAccNum"); } }
        public int PayOutNum { get { return _payoutnum; } set { _payoutnum = value; this.RaisePropertyChanged("PayOutNum"); } }
        public int PayInNum { get { return _payinnum; } set { _payinnum = value; this.RaisePropertyChanged("PayInNum"); } }

        #endregion
        #region 状态显示筛选
        public DelegateCommand<Object> ShowAndHideCommand
        {
            get {
                // Bound to the show/hide checkbox; like the other commands, a fresh instance is
                // returned on every read.
                return new DelegateCommand<object>(ExecShowSelect, CanShowSelect);
            }
        }
        private void PushTheOriAcc()
        {
            // Rebuilds the visible list in place from the original list. It keeps only entries
            // whose transfer, split and merge states are all neither "0" nor "1". For example,
            // states "2", "" and null keep an entry, while a split state of "1" drops it.
            ThAccountsList.Clear();
            var _cc = OriThAccountsList.Where(cc => cc._transfer_state != "0" && cc._transfer_state != "1" && cc._split_state != "0" && cc._split_state != "1" && cc._merge_state != "0" && cc._merge_state != "1").ToList();
            _cc.ForEach(cc =>
            {
                ThAccountsList.Add(cc);
            });
        }
        private void ExecShowSelect(object o)
        {
            // The parameter must be a CheckBox whose IsChecked has a value; checked shows the
            // filtered list, unchecked restores a copy of the full original list.
            var _cbx = o as CheckBox;
            ThAccountsList.Clear();
            if (_cbx.IsChecked.Value)
            {
                this.PushTheOriAcc();
            }
            else
            {
                // Unlike the checked branch, this replaces the ThAccountsList collection itself
                // with the result of Copy instead of filling the existing one.
                ThAccountsList = OriThAccountsList.Copy();
            }
            // For team orders the counts are rebuilt first and then default categories are ticked.
            // "全部订单" ticks team and room public-pay entries, a team main order ticks team and
            // pay-out entries, and any other team order ticks room self-pay entries. Other orders
            // simply select everything.
            if (groupMark == "2") {
                GetCount();
                if (AccountsOrders._name == "全部订单")
                {
                    SetSelect("团队账", true);
                    SetSelect("房间公付账", true);
                }
                else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark == "1")
                {
                    SetSelect("团队账", true);
                    SetSelect("公付出账", true);
                }
                else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark != "1")
                {
                    SetSelect("房间自付账", true);
                }
            }
            else {
                this.SelectAll(true);
            }
           
        }
        private bool CanShowSelect(object o)
        {

            // Always true, so the show/hide command is never disabled.
            return true;
        }
        #endregion
        #endregion



        #region 参数定义

        public PageUtil PageUtil
        {
            // Created on first read so the paging controls always have an object to bind to.
            get { return _pageUtil ?? (_pageUtil = new PageUtil()); }
            set { _pageUtil = value;
            this.RaisePropertyChanged("PageUtil");
            }
        }
        #endregion
    }
}
