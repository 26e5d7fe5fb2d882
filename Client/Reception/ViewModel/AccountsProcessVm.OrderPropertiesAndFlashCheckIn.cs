/*
 * Drives the checkout screen's order and account state. Bindable properties describe the selected
 * order, the account lines and the busy indicator, and setting the selected order resets the line
 * selection and switches which panels and check flags apply. Checkbox handling keeps a
 * selected-lines list and a three-state select-all flag in step with the account list. Type "7"
 * orders get their credit, gift and amount-due figures filled in from the order service, and a
 * separate routine settles them: it opens the collection window, or calls the flash checkout
 * service, logs, posts a collection line and checks out, or closes the window. Print listings
 * gather account lines by team membership and stay state, add lines from related orders, and drop
 * two business types.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.HotelModels;
using Model.UserModels;
using Model.UserService;
using Reception.AccountsProcessView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using THAccounts = Model.HotelService.THAccounts;
using TUMember = Model.MemberService.TUMember;

namespace Reception.ViewModel
{
    public partial class AccountsProcessVm : BaseViewModel
    {
        #region 属性声明
        public TeamInfo TeamInformation
        {
            get { return _TeamInfo; }
            set
            {
                _TeamInfo = value;
                RaisePropertyChanged("TeamInformation");
            }
        }

        public bool IsVisibleofIsMalePay
        {
            get { return _IsVisibleofIsMalePay; }
            set
            {
                _IsVisibleofIsMalePay = value;
                RaisePropertyChanged("IsVisibleofIsMalePay");
            }
        }

        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Like the other collection getters here, this never returns null: the first read creates
        /// and keeps an empty collection, while the setter stores whatever it is given and raises a
        /// notification.
        /// </summary>
        public ObservableCollection<AccountsOrder> AccountsOrdersList
        {
            get { return _accountsOrdersList ?? (_accountsOrdersList = new ObservableCollection<AccountsOrder>()); }
            set
            {
                _accountsOrdersList = value;
                RaisePropertyChanged("AccountsOrdersList");
            }
        }

        /// <summary>
        /// Storing a new order also resets the line selection and the view flags, and the order of
        /// the checks matters: the name "全部订单" is tested first, then a team order (GroupMark "2")
        /// splits on MainMark "1". Any other order keeps the previous visibility and check flags
        /// but still raises the change notification. The checks read the stored value back through
        /// the getter.
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get { return _accountsOrders ?? (_accountsOrders = new AccountsOrder()); }
            set
            {
                _accountsOrders = value;
                //结账处理明细的 标识修改

                if (AccountsOrders._name == "全部订单")
                {
                    // Clearing first keeps lines picked under the previous order out of the new
                    // view; all three panels show, and flags one and two are set.
                    SelectedAccountsItems.Clear();
                    IsAll = Visibility.Visible;
                    IsRoom = Visibility.Visible;
                    IsTeamAcc = Visibility.Visible;
                    is_check_one = true;
                    is_check_two = true;
                    is_check_five = false;
                    is_check_four = false;
                    is_check_three = false;
                }
                else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark == "1")
                {
                    // A team order with MainMark "1" shows only the team-account panel and sets
                    // flags one and three.
                    SelectedAccountsItems.Clear();
                    IsTeamAcc = Visibility.Visible;
                    IsAll = Visibility.Collapsed;
                    IsRoom = Visibility.Collapsed;
                    is_check_one = true;
                    is_check_two = false;
                    is_check_five = false;
                    is_check_four = false;
                    is_check_three = true;
                }
                else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark != "1")
                {
                    // A team order with any other MainMark shows only the room panel and sets flag
                    // five alone.
                    SelectedAccountsItems.Clear();
                    IsRoom = Visibility.Visible;
                    IsTeamAcc = Visibility.Collapsed;
                    IsAll = Visibility.Collapsed;
                    is_check_five = true;
                    is_check_four = false;
                    is_check_one = false;
                    is_check_three = false;
                    is_check_two = false;
                }
                RaisePropertyChanged("AccountsOrders");
            }
        }
        #region 自定义全选和全不选的变量设置，使全选框可以有3中状态显示

        /// <summary>
        /// Nullable so the header box can show three states: ExecSelectItem sets it to null when
        /// some but not all lines are picked.
        /// </summary>
        public bool? IsAllChecked
        {
            get { return _IsAllChecked; }
            set
            {
                _IsAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
            }
        }
        #endregion
        public ObservableCollection<Model.AutoChargingService.TUOrder> TuOrdersList
        {
            get { return _tuOrdersList ?? (_tuOrdersList = new ObservableCollection<Model.AutoChargingService.TUOrder>()); }
            set
            {
                _tuOrdersList = value;
                RaisePropertyChanged("TuOrdersList");
            }
        }
        public ObservableCollection<Accounts> OriThAccountsList
        {
            get { return _orithAccounts ?? (_orithAccounts = new ObservableCollection<Accounts>()); }
            set
            {
                _orithAccounts = value;
                RaisePropertyChanged("OriThAccountsList");
            }
        }
        /// <summary>
        /// ExecSelectItem compares the selected count against this list's count to decide the
        /// select-all state.
        /// </summary>
        public ObservableCollection<Accounts> ThAccountsList
        {
            get { return _thAccounts ?? (_thAccounts = new ObservableCollection<Accounts>()); }
            set
            {
                _thAccounts = value;
                RaisePropertyChanged("ThAccountsList");
            }
        }

        public Accounts SelectAccounts
        {
            get { return _selectAccounts; }
            set
            {
                _selectAccounts = value;
                RaisePropertyChanged("SelectAccounts");
            }
        }
        #endregion
        #region 自定义全选和全部不选时的方法
        /// <summary>
        /// 选中checkbox方法
        /// </summary>
        /// <param name="o"></param>
        private void ExecSelectItem(object o)
        {
            // The argument is the line whose checkbox changed, and its IsCheck already holds the
            // new value, so the line is added when checked and removed when cleared.
            var accounts = o as Accounts;

            if (accounts.IsCheck)
            {
                SelectedAccountsItems.Add(accounts);
            }
            else
            {
                SelectedAccountsItems.Remove(accounts);
            }
            // Example: with five lines listed, zero selected gives false, five gives true, and
            // three gives null, the partial state.
            if (SelectedAccountsItems.Count == 0)
                IsAllChecked = false;
            else if (SelectedAccountsItems.Count == this.ThAccountsList.Count)
                IsAllChecked = true;
            else
                IsAllChecked = null;
        }

        private bool CanExecSelectItem(object o)
        {
            // The command is always enabled.
            return true;
        }

        #endregion

        /// <summary>
        /// 是否显示入账按钮
        /// false 不显示
        /// true 显示
        /// </summary>
        /// <returns></returns>
        public bool GetOrderCanRichOrGua()
        {
            // Looks up relation records by this order's relation code and order number together
            // and takes the first match.
            TUOrderRela Rela = Model.ServiceConnect.UserConnect.SearchUOrderRela
                             (new TUOrderRela
                             {
                                 _rela_code = AccountsOrders.RelaCode,
                                 _order_no = AccountsOrders._order_no
                             }).FirstOrDefault();

            // With no relation record, or with invoice state "3", the button stays hidden; any
            // other state shows it.
            if (Rela == null)
                return false;

            if (Rela._invoic_state == "3")//代表已经全部入账了
                return false;

            return true;
        }

        private TUOrder GetAllOrders(AccountsOrder ao, TUOrder ord)
        {
            // The test reads the current AccountsOrders, not ao, and anything other than the
            // all-orders entry returns ord unchanged.
            if (AccountsOrders._name == "全部订单")
            {
                if (GuestImage != null)
                {
                    GuestImage = null;
                }
                // Relations are found by the reCode relation code, not by ao's own order number.
                var orderrelalist = Model.ServiceConnect.UserConnect.SearchUOrderRela(new TUOrderRela { _rela_code = reCode });
                if (orderrelalist.Count > 0)
                {
                    foreach (var item in orderrelalist)
                    {
                        var order = new TUOrder();
                        var ordlist = Model.ServiceConnect.UserConnect.SearchUOrder(new TUOrder
                        {
                            _order_no = item._order_no
                        });
                        // The first relation whose order number finds a live order replaces ord
                        // and ends the loop; if none does, the ord passed in is kept.
                        if (ordlist.Count > 0)
                        {
                            order = ordlist.First();
                            ord = order;
                            break;//找到一个闪住订单就跳出循环
                        }
                    }
                }
                //对单个房间界面的赋值
                if (ord != null && ord._order_type == "7")//flash
                {
                    ao._order_type = ord._order_type;
                    ao._order_no = ord._order_no;
                    ao.DayNight = ord._days ?? 1;
                    ao.Guarantee = ord._credit_limit;
                    ao.OrderAllRoomPrice = ord._room_credit_limit;
                    ao.GiftPrice = ord._gift_flash_limit;
                    // Covered credit is room credit plus guarantee, rounded to two places, and a
                    // null sum becomes 0. Example: 300 room credit and 200 guarantee give 500.
                    ao.CreditLimit_Mine = Math.Round((ao.OrderAllRoomPrice + ao.Guarantee) ?? 0, 2);
                    // A non-null extra room price at or below zero is floored to 0; a null one
                    // stays null.
                    if (ao.ExRoomPrice <= 0 && ao.ExRoomPrice != null)
                    {
                        ao.ExRoomPrice = 0;
                    }
                    // Amount due at the desk is total spend minus covered credit, then minus Zsk.
                    // Example: Zxf 650, credit 500 and Zsk 50 give 100, while Zxf 400 gives -150,
                    // which the next check floors to 0.
                    ao.FaceMoney = Math.Round((ao.Zxf - ao.CreditLimit_Mine) ?? 0, 2) - ao.Zsk;
                    if (ao.FaceMoney <= 0 && ao.FaceMoney != null)
                    {
                        ao.FaceMoney = 0;
                    }
                }
            }
            return ord;
        }

        /// <summary>
        /// 携程闪住订单直接退房逻辑
        /// </summary>
        private void SetFlashCheckin()
        {
            // Rebuilds one order entry for each relation under reCode before choosing a settlement
            // path.
            ObservableCollection<TUOrder> ordlist = new ObservableCollection<TUOrder>();
            #region ##


            var orderrelalist = Model.ServiceConnect.UserConnect.SearchUOrderRela(new TUOrderRela { _rela_code = reCode });
            ObservableCollection<TUOrder> tuorders = new ObservableCollection<TUOrder>();
            foreach (var item in orderrelalist)
            {
                // When neither search finds anything the entry stays a blank order, so ordlist
                // still holds one entry for each relation.
                var order = new TUOrder();
                var orderlist = Model.ServiceConnect.UserConnect.SearchUOrder(new TUOrder
                {
                    _order_no = item._order_no
                });
                var historyorderlist = Model.ServiceConnect.UserConnect.SearchUHistoryOrder(new TUHistoryOrder
                {
                    _checkinno = item._order_no
                });
                if (orderlist.Count > 0)
                {
                    order = orderlist.First();
                    tuorders.Add(order);
                }
                // When both exist, the history values overwrite the live order's number, room,
                // source, type, third-party number, times and name; other fields keep the live
                // order's values.
                if (historyorderlist.Count > 0)
                {
                    TUHistoryOrder historyorder = historyorderlist.First();
                    order._order_no = historyorder._checkinno;
                    order._room_no = historyorder._roomno;
                    order._order_source = historyorder._order_source;
                    order._order_type = historyorder._order_type;
                    order._third_order_no = historyorder._third_order_no;
                    order._check_in_time = historyorder._checkintime;
                    order._due_check_out_time = historyorder._out_time;
                    order._name = historyorder._name;
                }
                ordlist.Add(order);
            }
            #region 已经付款现金
            // Three exclusive paths follow, tested in this order: money still due at the desk,
            // then Ff above zero, then neither.
            if (AccountsOrders.FaceMoney > 0)
            {
                // Setting the relation code clears the order number, so a relation-wide balance is
                // queried whenever a relation code exists; otherwise the single order's number is
                // used.
                var outacc = new THAccounts();
                if (!string.IsNullOrWhiteSpace(AccountsOrders._order_no))
                    outacc._no = AccountsOrders._order_no;

                if (!string.IsNullOrWhiteSpace(AccountsOrders.RelaCode))
                {
                    outacc._rela_code = AccountsOrders.RelaCode;
                    outacc._no = null;
                }
                var accbalance = Model.ServiceConnect.HotelConnect.SearchHAccountsAndBalance(outacc, "#");


                // The balance feeds the order's computed figures before the collection window
                // opens on it; this path does not check out.
                SetAccountOrderComputeData(accbalance, AccountsOrders);

                ShowCollectionWindow(AccountsOrders);
            }
            #endregion
            #region 闪住结账

            else if (AccountsOrders.Ff > 0)
            {
                // The long casts truncate both amounts to whole units before the cap is formed.
                // The charge y is spend minus Zsk, capped at that sum and held in hundredths.
                // Example: room 299.6 and guarantee 200 give a cap of 499; spend 450 less 50 gives
                // y 40000, that is 400, and spend 650 less 50 is capped at 49900, that is 499. A
                // null spend difference fails the comparison and takes the cap.
                long room = (long)AccountsOrders.OrderAllRoomPrice;
                long yj = (long)AccountsOrders.Guarantee;
                long sum = room + yj;
                decimal da = sum;

                decimal y = (AccountsOrders.Zxf - AccountsOrders.Zsk) <= da ? (decimal)((AccountsOrders.Zxf - AccountsOrders.Zsk) * 100) : sum * 100;

                if (ordlist.Count > 0)
                {
                    // Each user-service order is copied field by field into the auto-charging
                    // service's order type that the checkout call takes.
                    List<Model.AutoChargingService.TUOrder> ors = new List<Model.AutoChargingService.TUOrder>();
                    foreach (var order in ordlist)
                    {
                        Model.AutoChargingService.TUOrder od = new Model.AutoChargingService.TUOrder
                        {
                            _order_no = order._order_no,
                            _room_no = order._room_no,
                            _order_source = order._order_source,
                            _order_type = order._order_type,
                            _third_order_no = order._third_order_no,
                            _check_in_time = order._check_in_time,
                            _due_check_out_time = order._due_check_out_time,
                            _name = order._name
                        };
                        ors.Add(od);
                    }


                    // The result only changes the log wording and the remark; the collection line
                    // is posted whether the call succeeded or not.
                    String result = ServiceConnect.HotelConnect.AlneRiaOrderFlashCheckOut(ors.ToArray(), y / 100m);
                    String logstr = "闪住结账成功";
                    if (result != Constants.SUCCESS)
                    {
                        logstr = "闪住结账失败";
                        // Both branches write the same check-in log record, differing only in the
                        // success or failure wording of its detail text; the amount is y converted
                        // back to units.
                        TUCheckInLog checkinlog = new TUCheckInLog();
                        checkinlog._hotel_code = AccountsOrders._hotelcode;
                        checkinlog._ip = User.GetUser()._ip;
                        checkinlog._name = User.GetUser()._name;
                        checkinlog._room_no = AccountsOrders._room_no;
                        checkinlog._order_no = AccountsOrders._order_no;
                        checkinlog._price = Convert.ToDecimal(y / 100.00m);
                        checkinlog._business_type = "Y5-0";
                        checkinlog._business_detail = "退房日志(闪住住订单结账失败/结账时间：" + DateTime.Now + "/房间号:" + checkinlog._room_no + "/金额：" + checkinlog._price + ")";
                        //20190305#16739携程闪住订单退房就是退房流程也是退房业务
                        checkinlog._bigbusiness_type = "Y5";
                        checkinlog._create_time = DateTime.Now;
                        ServiceConnect.UserConnect.SaveUCheckInLog(checkinlog);
                    }
                    else
                    {
                        logstr = "闪住结账成功";
                        TUCheckInLog checkinlog = new TUCheckInLog();
                        checkinlog._hotel_code = AccountsOrders._hotelcode;
                        checkinlog._ip = User.GetUser()._ip;
                        checkinlog._name = User.GetUser()._name;
                        checkinlog._room_no = AccountsOrders._room_no;
                        checkinlog._order_no = AccountsOrders._order_no;
                        checkinlog._price = Convert.ToDecimal(y / 100.00m);
                        checkinlog._business_type = "Y5-0";
                        checkinlog._business_detail = "退房日志(闪住住订单结账成功/结账时间：" + DateTime.Now + "/房间号:" + checkinlog._room_no + "/金额：" + checkinlog._price + ")";
                        //20190305#16739携程闪住订单退房就是退房流程也是退房业务
                        checkinlog._bigbusiness_type = "Y5";
                        checkinlog._create_time = DateTime.Now;
                        ServiceConnect.UserConnect.SaveUCheckInLog(checkinlog);
                    }

                    //收款
                    THAccounts ta = new THAccounts()
                    {
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_code = AccountsOrders._room_code,
                        _room_no = AccountsOrders._room_no,
                        _business_type = "YW-JS-SK-CripIn",
                        _business_detail = "携程闪住结账已付金额:房费" + room + "押金金额:" + (yj / 100),
                        _money = Convert.ToDecimal(y / 100.00m),
                        _custom_acc_no = AccountsOrders._member_acc_no,
                        _num = 1,
                        _class_no = AccountsOrders._in_class_no,
                        _archives_no = AccountsOrders._archives_no,
                        _creater = User.GetUser()._user_id,
                        _remark = logstr,
                        _payment_method = "ZFFS-CripIn"
                    };
                    // The collection line records the capped amount under the flash checkout
                    // business type and payment method, keyed by order number or, when that is
                    // null, relation code; the new line's id comes back through the id member.
                    string resultCode = ServiceConnect.HotelConnect.CollectionHAccounts(ta, new TUMember
                    {
                        _acc_no = AccountsOrders._member_acc_no
                    }, out id);
                    // Only a successful posting goes on to checkout: the balance is queried again,
                    // here with order number and relation code together when both exist, then the
                    // view is refreshed, the figures recomputed and CheckOut run.
                    if (resultCode.Equals(Constants.SUCCESS))
                    {
                        var outacc = new THAccounts();
                        if (!string.IsNullOrWhiteSpace(AccountsOrders._order_no))
                        {
                            outacc._no = AccountsOrders._order_no;
                        }

                        if (!string.IsNullOrWhiteSpace(AccountsOrders.RelaCode))
                        {
                            outacc._rela_code = AccountsOrders.RelaCode;
                        }
                        var accbalance = Model.ServiceConnect.HotelConnect.SearchHAccountsAndBalance(outacc, "#");

                        Refresh();
                        SetAccountOrderComputeData(accbalance, AccountsOrders);
                        CheckOut(null);
                    }
                }
                // Returning here skips the close-window path whatever the posting result was.
                return;
            }
            #endregion
            #region 闪住直接关闭窗口
            else
            {
                // With nothing due and Ff not positive, a relation with exactly one non-null order
                // is refused with a message, since such an order cannot be checked out at zero
                // room charge; any other count closes the window.
                if (ordlist.Count(x => x != null) == 1)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "闪住订单不能零房费退房。" });
                    return;
                }
                // The close request goes through the messenger to recipients registered under the
                // CripAccountsProcessWindow type.
                Messenger.Default.Send<NotificationMessage, CripAccountsProcessWindow>(
                    new NotificationMessage("关闭CripAccountsProcessWindow窗口"));

            }
            #endregion

            #endregion

        }




        /// <summary>
        /// 根据不同的状态查询该查询的列表数据
        /// </summary>
        /// <param name="accountsOrder">单订单时：AccountsOrder的订单状态</param>
        /// <returns>需要展示的 账务明细</returns>
        public List<Accounts> GetPrintAccountsList(AccountsOrder accountsOrder)
        {
            // The relation record is read first because the checked-out and in-house branches test
            // its stay state and the final step uses its relation code.
            var orderRela = Model.ServiceConnect.UserConnect.SearchUOrderRela(new TUOrderRela { _order_no = accountsOrder._order_no })
                .FirstOrDefault();

            List<Accounts> retAccountsList = new List<Accounts>();

            // For team members the payment mode is the name of the model linked to the team with
            // this relation code; the first team and the first model found are used.
            if (accountsOrder.GroupMark == "2") //团队内
            {

                //是否仅房费
                string pulbicway = ServiceConnect.UserConnect.SearchUMaleModel(new TUMaleModel
                {
                    _code = ServiceConnect.UserConnect.SearchUTeam(new TUTeam
                    {
                        _rela_code = accountsOrder.RelaCode
                    }).First()._male_code
                }).First()._name;

                // The master account lists lines booked to the relation code, then adds, for each
                // order in the relation, its room-charge lines ("YW-SR-FF") in room-only mode or
                // all its lines in room-plus-spend mode. Any other mode adds nothing.
                if (accountsOrder.MainMark == "1") //主账
                {
                    retAccountsList = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                   {
                       _custom_acc_no = accountsOrder.RelaCode,
                       _no_for_team = accountsOrder.RelaCode
                   }, "#").List.ToList();

                    var tuOrderList = ServiceConnect.UserConnect.SearchUOrder(new TUOrder
                    {
                        _rela_code = accountsOrder.RelaCode
                    });
                    if (tuOrderList.Count > 0)
                    {
                        var tuorderDataList = tuOrderList.ToList();
                        tuorderDataList.ForEach(item =>
                        {
                            if ("仅房费".Equals(pulbicway))
                            {
                                retAccountsList.AddRange(ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                                {
                                    _no = item._order_no
                                }, "#").List.Where(cc => cc._business_type.Contains("YW-SR-FF")).ToList());
                            }
                            else if ("房费+消费".Equals(pulbicway))
                            {
                                retAccountsList.AddRange(ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                                {
                                    _no = item._order_no
                                }, "#").List.ToList());
                            }
                        });
                    }
                }
                else if (orderRela._in_state == "4") //退房
                {
                    // A member in stay state "4" lists its own order's lines except those whose
                    // customer account is the relation code.
                    retAccountsList = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                    {
                        _no = accountsOrder._order_no
                    }, "#").List.Where(cc => cc._custom_acc_no != accountsOrder.RelaCode).ToList();
                }
                else if (orderRela._in_state == "3") //在住
                {
                    // An in-house member leaves out what the master account pays: room charges in
                    // room-only mode, and room charges plus "YW-SR-SP" lines in room-plus-spend
                    // mode. Any other mode leaves the list empty.
                    if ("仅房费".Equals(pulbicway))
                    {
                        var balanceMode = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                        {
                            _no = accountsOrder._order_no
                        }, "#").List;
                        retAccountsList = balanceMode.Where(cc => !cc._business_type.Contains("YW-SR-FF")).ToList();
                    }
                    else if ("房费+消费".Equals(pulbicway))
                    {
                        var balanceMode = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                        {
                            _no = accountsOrder._order_no
                        }, "#").List;
                        retAccountsList = balanceMode.Where(cc => !cc._business_type.Contains("YW-SR-FF") && !cc._business_type.Contains("YW-SR-SP")).ToList();
                    }
                }
            }
            else if (accountsOrder.GroupMark == "1") //团队外
            {
                // Orders with GroupMark "1" print only the lines the user ticked.
                retAccountsList = SelectedAccountsItems.ToList();
            }
            else //单 非团队
            {
                // An order with any other GroupMark prints every line of its own order number.
                retAccountsList = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                {
                    _no = accountsOrder._order_no
                }, "#").List.ToList();
            }
            // Whatever branch ran, the lines of every order in the same relation whose invoice
            // state is "2" are appended.
            var rela = new TUOrderRela();
            rela._rela_code = orderRela._rela_code;
            var range = ServiceConnect.UserConnect.SearchUOrderRela(rela)
                .Where(cc => cc._invoic_state == "2")
                .ToList();
            range.ForEach(item =>
                {
                    retAccountsList.AddRange(ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts
                           {
                               _no = item._order_no
                           }, "#").List.ToList());
                });
            // Lines of business types "YW-JS-GZ-GFC" and "YW-JS-GZ-GFR" are dropped last, so the
            // appended lines are filtered too.
            return retAccountsList
                .Where(x => x._business_type != "YW-JS-GZ-GFC")
                .Where(y => y._business_type != "YW-JS-GZ-GFR")
                .ToList();
        }


    }
}
