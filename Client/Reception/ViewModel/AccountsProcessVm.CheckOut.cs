/*
 * Runs guest checkout for the accounts-processing view model. HandleTKSK picks the step by
 * balance: a positive balance opens the refund dialog, a negative one opens the collection dialog,
 * and zero calls CheckOut directly; both dialogs then pass a result string to HandleNM. CheckOut
 * can first check room inspection state. It then clears each room card, copies each AccountsOrder
 * into a TUOrder and calls the union-room, team or single-guest checkout service chosen by group
 * mark. On success it flags the orders as out, reports source-"4" orders to Qunar, refreshes room
 * state, prints the detail bill, closes the matching window and sends lights-off requests.
 * CheckOutTeam checks out a whole team, each early exit of CheckOut clears IsBusy, and the
 * select-all command keeps IsCheck and SelectedAccountsItems in step.
 */
using Common;
using Common.Event;
using Common.Utils;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using TUOrder = Model.AutoChargingService.TUOrder;
using TUOrderRela = Model.UserService.TUOrderRela;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Reception.AccountsProcessView;
using Reception.WindowsBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Reception.ViewModel
{
    public partial class AccountsProcessVm : BaseViewModel
    {
        #region 方法

        /// <summary>
        /// 结账
        /// </summary>
        private void CheckOut(List<AccountsOrder> obj = null)
        {
            // Collects the service-side copies of the orders that pass the checks below, in the
            // same order as obj; this list is what the checkout service receives.
            var _accountsOrder = new List<TUOrder>();
            // With no argument, the checkout covers only the order bound in AccountsOrders,
            // wrapped in a one-item list.
            if (obj == null)
            {
                obj = new List<AccountsOrder>();
                obj.Add(this.AccountsOrders);
            }

            string hotelcode = User.GetHotel()._hotel_code;

            // groupMark, orderType and relaCode are overwritten on each pass of the order loop
            // below, so the last order visited decides which service is called and which result
            // branch runs.
            string groupMark = "";
            string orderType = "";
            string relaCode = "";

            string ismark = "";
            string rooms = "";
            // When the housekeeping setting is on, the rooms must have passed inspection before
            // checkout; the check is skipped as soon as any order in the list has MainMark "1".
            if (Common.Control.HousekeepSetControl.SearchHouseSet())
            {
                foreach (AccountsOrder thOrder in obj)
                {
                    if (thOrder.MainMark == "1")
                    {
                        ismark = thOrder.MainMark;
                        break;
                    }
                    else
                    {
                        // Room codes are joined with commas, e.g. orders for rooms A and B give
                        // "A,B,", and the trailing comma is trimmed below.
                        rooms += thOrder._room_code + ",";
                    }

                }


                if (ismark != "1")
                {
                    if (!string.IsNullOrEmpty(rooms))
                    {
                        rooms = rooms.Substring(0, rooms.Length - 1);
                    }

                    //获取所有房间的TRRoom数据模型
                    List<TRRoom> trdatas = RoomConnect.SelectTRRoomList(rooms, hotelcode).ToList();

                    foreach (var item in trdatas)
                    {
                        // One room not in ROOM_CHK_OK stops the whole checkout: IsBusy is cleared,
                        // the message is shown on the UI thread and nothing is sent to the
                        // service; no Refresh runs on this path.
                        if (item._room_service_state_code != "ROOM_CHK_OK")
                        {
                            IsBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                                {
                                    Message = item._room_no + " 房间是非OK状态,不允许退房!",
                                });
                            }));
                            return;
                        }
                    }

                }
            }

            foreach (AccountsOrder order in obj)
            {
                groupMark = order.GroupMark;
                orderType = order._order_type;
                relaCode = order.RelaCode;
                // Ends the loop, not just this pass, when an order has no positive Ff, is not the
                // main order and the user lacks the TSQX0021 right; this order and any after it
                // are left out, while the mark values already read from it are kept.
                if (order != null && order.Ff <= 0 && order.MainMark != "1" && !User.VerifyAuthority(Constants.TSQX0021))
                    break;

                // The room card has to be cleared before checkout. If clearing fails the whole
                // checkout returns here, with no service call, after clearing IsBusy and refreshing.
                bool IsClearn = DoorLockProcess.ClearCardBeforeCheckOut(order._room_no, order._check_in_time, order._due_check_out_time);
                if (!IsClearn)
                {
                    IsBusy = false;
                    Refresh();
                    return;
                }
                // Copies the fields the checkout service needs from the view order into a new
                // TUOrder; the group mark is not among them.
                TUOrder tuorder = new TUOrder();
                tuorder._rela_code = order.RelaCode;
                tuorder._order_no = order._order_no;
                tuorder._room_no = order._room_no;
                tuorder._room_code = order._room_code;
                tuorder._member_acc_no = order._member_acc_no;
                tuorder._name = order.Name;
                tuorder._unit_acc_no = order._unit_acc_no;
                tuorder._check_in_time = order._check_in_time;
                tuorder._due_check_out_time = order._due_check_out_time;
                tuorder._price = order._price;
                tuorder._remark = order._remark;
                tuorder._standard_type = order._standard_type;
                tuorder._standard = order._standard;
                tuorder._medi_code = order._medi_code;
                tuorder._order_source = order._order_source;
                tuorder._order_type = order._order_type;
                tuorder._cancel_auto = order._cancel_auto;
                tuorder._receptionist = order._receptionist;
                _accountsOrder.Add(tuorder);
            }

            CheckOutResponse _resultCode = new CheckOutResponse();
            try
            {
                // Group mark "1" sends the whole list as a union-room checkout, "2" as a team
                // checkout with a false flag (CheckOutTeam passes true), and any other value sends
                // only the first order as a single guest.
                if (groupMark == "1")
                {
                    _resultCode = HotelConnect.OutUnionRoom(_accountsOrder, hotelcode);
                }
                else if (groupMark == "2")
                {

                    _resultCode = HotelConnect.OutTeam(_accountsOrder, false, hotelcode);
                }
                else
                {
                    _resultCode = HotelConnect.OutCustomer(_accountsOrder[0], hotelcode);
                }
            }
            catch (Exception ex)
            {
                // An exception from the service call is shown to the user, the view is refreshed
                // and CheckOut returns without the result handling or the lights-off step.
                IsBusy = false;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                    {
                        Message = ex.Message,
                    });



                }));
                Refresh();
                return;

            }
            //退房结果消息处理
            if (!string.IsNullOrWhiteSpace(_resultCode.ResultRemark))
            {
                // Any non-empty remark, success or failure, is shown; isFlag and IsBusy are
                // cleared first and the thread sleeps 100 ms before the message goes through the
                // dispatcher.
                isFlag = false;
                IsBusy = false;
                System.Threading.Thread.Sleep(100);


                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                    {
                        Message = _resultCode.ResultRemark,

                    });
                }));
            }
            // Each Qunar report gets this relation record, which carries the last order's relation
            // code and group mark together with the hotel code.
            TUOrderRela uOrderRela = new TUOrderRela();
            uOrderRela._rela_code = relaCode;
            uOrderRela._group_mark = groupMark;
            uOrderRela._hotelcode = hotelcode;
            // Union-room success: each order sent is flagged IsOut in AccountsOrdersList, reported
            // to Qunar and has its room state refreshed; printing and window closing then run on
            // the UI thread.
            if (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "联房退房成功")
            {
                List<string> rela_codes = new List<string>();
                foreach (TUOrder _AccountsOrders in _accountsOrder)
                {
                    AccountsOrder ao = new AccountsOrder();
                    rela_codes.Add(_AccountsOrders._rela_code);
                    // Matches by order number; an order missing from AccountsOrdersList gets no
                    // flag but is still reported and refreshed.
                    ao = AccountsOrdersList.FirstOrDefault(o => o._order_no == _AccountsOrders._order_no);
                    if (ao != null)
                    {
                        ao.IsOut = true;//退房完成改变IsOut的值
                    }
                    this.QunarCheckOut(uOrderRela, _AccountsOrders);
                }
                MessageEx.RefreshRoomStateEx(rela_codes);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    PrintMXZD(_accountsOrder, groupMark, relaCode);
                    // For order type 7 only the Crip window is closed; the return leaves the
                    // lambda, not CheckOut, so the lights-off step and Refresh still run.
                    if (orderType == "7")
                    {
                        Messenger.Default.Send<NotificationMessage, CripAccountsProcessWindow>(new NotificationMessage("关闭CripAccountsProcessWindow窗口"));
                        return;
                    }
                    // The user's first hotel decides which window receives the close message: the
                    // advanced one when ZwzqInterFace is set, the standard one otherwise.
                    var MaleCodeConfig = User.VerifyByVersiontype(User.GetUser()._hHotels[0]._version_type);
                    if (MaleCodeConfig.ZwzqInterFace)
                    {
                        Messenger.Default.Send<NotificationMessage, AccountsProcessAdvancedWindow>(new NotificationMessage("关闭AccountsProcessAdvancedWindow窗口"));
                    }
                    else
                    {
                        Messenger.Default.Send<NotificationMessage, AccountsProcessWindow>(new NotificationMessage("关闭AccountsProcessWindow窗口"));
                    }
                }));
            }
            else if ((groupMark != "1" && groupMark != "2") && (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "退房成功" && orderType != "6" && orderType != "7"))
            {
                // Single-guest success for order types other than 6 and 7: the same flagging and
                // Qunar reports as above, but printing and closing run on the current thread
                // without the dispatcher.
                List<string> rela_codes = new List<string>();
                foreach (TUOrder _AccountsOrders in _accountsOrder)
                {
                    AccountsOrder ao = new AccountsOrder();
                    rela_codes.Add(_AccountsOrders._rela_code);
                    ao = AccountsOrdersList.FirstOrDefault(o => o._order_no == _AccountsOrders._order_no);
                    if (ao != null)
                    {
                        ao.IsOut = true;//退房完成改变IsOut的值
                    }
                    this.QunarCheckOut(uOrderRela, _AccountsOrders);
                }
                MessageEx.RefreshRoomStateEx(rela_codes);
                PrintMXZD(_accountsOrder, groupMark, relaCode);


                var MaleCodeConfig = User.VerifyByVersiontype(User.GetUser()._hHotels[0]._version_type);
                if (MaleCodeConfig.ZwzqInterFace)
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessAdvancedWindow>(new NotificationMessage("关闭AccountsProcessAdvancedWindow窗口"));
                }
                else
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessWindow>(new NotificationMessage("关闭AccountsProcessWindow窗口"));
                }
            }
            else if ((groupMark != "1" && groupMark != "2") && (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "退房成功"))
            {
                if ((groupMark != "1" && groupMark != "2") && (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "退房成功") && (orderType == "6" || orderType == "7"))
                {
                    // Reached for single-guest success with order type 6 or 7, since the branch
                    // above took every other type; these orders are flagged and refreshed without
                    // a Qunar report, then the credit window (type 6) or Crip window (type 7) is
                    // closed after printing.
                    List<string> rela_codes = new List<string>();
                    foreach (TUOrder _AccountsOrders in _accountsOrder)
                    {
                        AccountsOrder ao = new AccountsOrder();
                        rela_codes.Add(_AccountsOrders._rela_code);
                        ao = AccountsOrdersList.FirstOrDefault(o => o._order_no == _AccountsOrders._order_no);
                        if (ao != null)
                        {
                            ao.IsOut = true;//退房完成改变IsOut的值
                        }
                    }
                    MessageEx.RefreshRoomStateEx(rela_codes);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PrintMXZD(_accountsOrder, groupMark, relaCode);

                        if (orderType == "6")
                        {
                            Messenger.Default.Send<NotificationMessage, CreditInAccountsProcessWindow>(new NotificationMessage("关闭CreditInAccountsProcessWindow窗口"));
                        }
                        if (orderType == "7")
                        {
                            Messenger.Default.Send<NotificationMessage, CripAccountsProcessWindow>(new NotificationMessage("关闭CripAccountsProcessWindow窗口"));
                        }
                    }));
                }
                else
                {
                    if (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "退房成功")
                    {
                        List<string> rela_codes = new List<string>();
                        foreach (TUOrder _AccountsOrders in _accountsOrder)
                        {
                            AccountsOrder ao = new AccountsOrder();
                            rela_codes.Add(_AccountsOrders._rela_code);
                            ao = AccountsOrdersList.FirstOrDefault(o => o._order_no == _AccountsOrders._order_no);
                            if (ao != null)
                            {
                                ao.IsOut = true;//退房完成改变IsOut的值
                            }
                            this.QunarCheckOut(uOrderRela, _AccountsOrders);
                        }
                        MessageEx.RefreshRoomStateEx(rela_codes);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (groupMark == "2")
                            {
                                AccountsOrders.MaleCode = TeamInformation?.MaleCode ?? null;
                                PrintMXZD(_accountsOrder, groupMark, relaCode);
                            }
                        }));
                    }
                }

            }
            else if (_resultCode.ResultCode == ResultCodeEnum.ResultSuccess && _resultCode.ResultRemark == "退房成功")
            {
                // Success with the plain 退房成功 remark for union-room or team checkouts: orders are
                // flagged and reported, and only a team checkout (group mark "2") prints its
                // bills.
                List<string> rela_codes = new List<string>();
                foreach (TUOrder _AccountsOrders in _accountsOrder)
                {
                    AccountsOrder ao = new AccountsOrder();
                    rela_codes.Add(_AccountsOrders._rela_code);
                    ao = AccountsOrdersList.FirstOrDefault(o => o._order_no == _AccountsOrders._order_no);
                    if (ao != null)
                    {
                        ao.IsOut = true;//退房完成改变IsOut的值
                    }
                    this.QunarCheckOut(uOrderRela, _AccountsOrders);
                }
                MessageEx.RefreshRoomStateEx(rela_codes);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (groupMark == "2")
                    {
                        // When TeamInformation is null the MaleCode on AccountsOrders becomes null
                        // before printing.
                        AccountsOrders.MaleCode = TeamInformation?.MaleCode ?? null;
                        PrintMXZD(_accountsOrder, groupMark, relaCode);
                    }
                }));
            }
            #region 接入智慧控制关灯、空调和窗帘
            // Runs after a successful checkout result that got this far, and
            // sends a lights-off request for each room whose interface code names the door-lock
            // integration.
            Model.HotelService.NaviGationSystem naviGationSystem = new Model.HotelService.NaviGationSystem();
            // The lights-off switch is read per hotel; requests go out only when it is open and
            // the service reported success, whatever the remark text was.
            naviGationSystem.HotelCode = User.GetHotel()._hotel_code;
            var IsCloseLamps = HotelConnect.GetNaviGationIsReboot(naviGationSystem);
            if (IsCloseLamps.IsOpen && _resultCode.ResultCode == ResultCodeEnum.ResultSuccess)
            {
                foreach (var item in _accountsOrder)
                {
                    // Finds the room by hotel and room number and takes the first match; First
                    // throws InvalidOperationException when the search returns nothing.
                    string interfaceCode = RoomConnect.SearchRRoom(new TRRoom
                    {
                        _hotel_code = naviGationSystem.HotelCode,
                        _room_no = item._room_no//房号
                    }).First()._interface_code;
                    // Compares against the name of the Doorlock enum member, so the room's
                    // interface code must equal that name exactly, case included.
                    if (Model.NavigationSystem.NavigaitonByDoorlock.Doorlock.ToString().Equals(interfaceCode))
                    {
                        HotelConnect.RequestNaviGationSystem(naviGationSystem.HotelCode, item._room_no, string.Empty, NaviGationSystemTypeEnum.CloseLamps, "checkout");
                    }
                }
            }
            #endregion
            Refresh();
        }

        /// <summary>
        /// Prints the MXZD detail bill. For a team (group mark "2") each order's bill is fetched
        /// and printed only when CanPrint is 1 and it has at least one line; for any other group
        /// mark only the first order's bill is fetched and printed, with neither check.
        /// </summary>
        static void PrintMXZD(List<TUOrder> tuorder, string groupMark, string relaCode)
        {
            if (groupMark == "2" && !"1".Equals(groupMark))
            {
                foreach (TUOrder _AccountsOrders in tuorder)
                {
                    DetailBillPrintModelS model = HotelConnect.GetBillDetailsDataSourceByFJ(relaCode, User.GetUser()._hotel_code, "MXZD", _AccountsOrders._order_no, 0);
                    if (model.CanPrint == 1 && model.BillInfoList.Count() > 0)
                    {
                        CommonPrintNew.Print<DetailBillPrintModelS>(model, new DetailBillRendererNew());
                    }
                }
            }
            else
            {
                DetailBillPrintModelS model = HotelConnect.GetBillDetailsDataSourceByFJ(relaCode, User.GetUser()._hotel_code, "MXZD", tuorder[0]._order_no, 0);
                CommonPrintNew.Print<DetailBillPrintModelS>(model, new DetailBillRendererNew());
            }
        }

        /// <summary>
        /// Single-order form: a team member that is not the main order prints only when its bill is
        /// printable and has lines, while a main order or a non-team order prints its MXZD bill
        /// with no check.
        /// </summary>
        static void PrintMXZD(AccountsOrder ao)
        {
            //根据宾客判断是否打印
            if (ao.GroupMark == "2" && !"1".Equals(ao.MainMark))
            {
                DetailBillPrintModelS model = HotelConnect.GetBillDetailsDataSourceByFJ(ao.RelaCode, User.GetUser()._hotel_code, "MXZD", ao._order_no, 0);
                if (model.CanPrint == 1 && model.BillInfoList.Count() > 0)
                {
                    CommonPrintNew.Print<DetailBillPrintModelS>(model, new DetailBillRendererNew());
                }
            }
            else
            {
                DetailBillPrintModelS model = HotelConnect.GetBillDetailsDataSourceByFJ(ao.RelaCode, User.GetUser()._hotel_code, "MXZD", ao._order_no, 0);
                CommonPrintNew.Print<DetailBillPrintModelS>(model, new DetailBillRendererNew());
            }
        }

        /// <summary>
        /// Prints the team-level TEAMMXZD bill for the order's relation, with no CanPrint or
        /// empty-list check; CheckOutTeam calls it after a successful team checkout.
        /// </summary>
        void PrintTeamMXZD(AccountsOrder ao)
        {
            DetailBillPrintModelS model = HotelConnect.GetBillDetailsDataSourceByFJ(ao.RelaCode, User.GetUser()._hotel_code, "TEAMMXZD", ao._order_no, 0);
            CommonPrintNew.Print<DetailBillPrintModelS>(model, new DetailBillRendererNew());
        }

        /// <summary>
        /// 退房时把退房单（主单）传到去哪儿
        /// </summary>
        private void QunarCheckOut(TUOrderRela uOrderRela, TUOrder order)
        {
            // Only orders whose source code is "4" are reported; others return at once. CheckOut
            // calls this per order on its success branches, except for single-guest order types 6
            // and 7.
            if (order._order_source != "4")
            {
                return;
            }
            string checkOutResultMsg = HotelConnect.QunarCheckOut(uOrderRela, order);
        }

        /// <summary>
        /// 结账(团队)
        /// </summary>
        private void CheckOutTeam()
        {
            // The team checkout needs only the relation code and group mark, so one TUOrder built
            // from AccountsOrders stands for the whole team.
            List<TUOrder> _accountsOrder = new List<TUOrder>();
            TUOrder add = new TUOrder();
            add._rela_code = AccountsOrders.RelaCode;
            add._group_mark = AccountsOrders.GroupMark;
            _accountsOrder.Add(add);
            CheckOutResponse _resultCode = new CheckOutResponse();
            // The true flag selects the team-level call; there is no housekeeping check or card
            // clearing on this path.
            _resultCode = HotelConnect.OutTeam(_accountsOrder, true, User.GetHotel()._hotel_code);
            // The remark is shown directly, not through the dispatcher that CheckOut uses.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs
            {
                Message = _resultCode.ResultRemark,

            });
            // Only the exact remark 退团成功 counts as success: the team bill is printed and the open
            // checkout window closed; Refresh runs in either case.
            if (_resultCode.ResultRemark.Equals("退团成功"))
            {
                PrintTeamMXZD(AccountsOrders);
                var MaleCodeConfig = User.VerifyByVersiontype(User.GetUser()._hHotels[0]._version_type);
                if (MaleCodeConfig.ZwzqInterFace)
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessAdvancedWindow>(new NotificationMessage("关闭AccountsProcessAdvancedWindow窗口"));
                }
                else
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessWindow>(new NotificationMessage("关闭AccountsProcessWindow窗口"));
                }

            }


            Refresh();
        }

        /// <summary>
        /// 根据余额处理：余额为正时退款，为负时补收款，为零时直接结账退房
        /// </summary>
        private void HandleTKSK()
        {
            // For a union room (group mark "1") the balance comes from the second entry of
            // AccountsOrdersList, not from AccountsOrders, so that list must hold at least two
            // entries.
            if (AccountsOrders.GroupMark == "1")
            {
                // Worked case: Ye 50 opens the refund window, Ye -30 opens the collection window
                // for 30, and Ye 0 goes straight to checkout.
                if (AccountsOrdersList[1].Ye > 0)
                {
                    ShowRefundWindow(AccountsOrdersList[1]);
                }
                else if (AccountsOrdersList[1].Ye < 0)
                {
                    ShowCollectionWindow(AccountsOrdersList[1]);
                }
                else if (AccountsOrdersList[1].Ye == 0)
                {
                    // CheckOut(null) checks out AccountsOrders, even though the balance tested was
                    // that of AccountsOrdersList[1].
                    CheckOut(null);
                }
            }
            else
            {
                if (AccountsOrders.Ye > 0)
                {
                    ShowRefundWindow(AccountsOrders);
                }
                else if (AccountsOrders.Ye < 0)
                {
                    ShowCollectionWindow(AccountsOrders);
                }
                else if (AccountsOrders.Ye == 0)
                {
                    CheckOut(null);
                }
            }


        }

        /// <summary>
        /// 补收款
        /// </summary>
        private void ShowCollectionWindow(AccountsOrder accountsOrder)
        {
            string Result = null;
            // The collection dialog works on a property copy, so the amounts set below reach the
            // caller's order only through the totals copied back after the dialog closes.
            AccountsOrder newaccountsOrder = new AccountsOrder();
            DeepCopyHelper.CopyPropertiesValue(accountsOrder, newaccountsOrder);
            // Order type 6, or type 7 with positive FaceMoney and a negative balance, collects the
            // full FaceMoney and sets the copy's Ye to its negative; e.g. FaceMoney 300 gives an
            // amount of 300 and Ye -300.
            if (accountsOrder._order_type == "6" || (accountsOrder._order_type == "7" && accountsOrder.FaceMoney > 0 && accountsOrder.Ye < 0))
            {
                newaccountsOrder.SelectedAccountsBlance = newaccountsOrder.FaceMoney;
                newaccountsOrder.Ye = -newaccountsOrder.FaceMoney;
            }
            else
            {
                // Otherwise the amount collected is the debt itself: Ye -120 gives 120.
                newaccountsOrder.SelectedAccountsBlance = -newaccountsOrder.Ye;
            }

            newaccountsOrder.FCheckOutOrderNo = newaccountsOrder._order_no;
            CollectionWindow cw = new CollectionWindow(newaccountsOrder, AddHAccounts, new ObservableCollection<Accounts>(), "#");
            // ShowDialog blocks until the collection window closes, and only then is its Result
            // read.
            cw.ShowDialog();
            Result = cw.Result;
            // The handler for the AliOrWXinCollectionResult token writes into the local Result
            // captured by this lambda.
            Messenger.Default.Register<string>(this, "AliOrWXinCollectionResult", (m) => { Result = m.ToString(); });
            accountsOrder.Zxf = newaccountsOrder.Zxf;
            accountsOrder.Zsk = newaccountsOrder.Zsk;
            // FaceMoney drops by the amount collected; e.g. FaceMoney 200 with Zsk 150 leaves 50.
            accountsOrder.FaceMoney = newaccountsOrder.FaceMoney - newaccountsOrder.Zsk;
            // Orders whose _cancel_auto is "yes" skip the refresh.
            if (!"yes".Equals(accountsOrder._cancel_auto))
            {
                Refresh();
            }
            // 订单类型为6、7时不执行后续的操作
            if (accountsOrder._order_type == "6" || accountsOrder._order_type == "7")
            {
                return;
            }
            // For all other order types the dialog result goes on to HandleNM.
            HandleNM(Result);

        }

        /// <summary>
        /// 退款
        /// </summary>
        private void ShowRefundWindow(AccountsOrder accountsOrder)
        {
            string fstr = null;
            // The refund dialog receives the caller's own order rather than a copy, and Ye is read
            // from that order after the modal dialog closes.
            RefundManageWindow rmw = new RefundManageWindow(accountsOrder, new ObservableCollection<Accounts>(), "#");
            rmw.ShowDialog();
            // Ye 0 after the dialog is reported as 账务已平 and anything else as 账务未平; that text is
            // what HandleNM receives.
            if (accountsOrder.Ye == 0)
            {
                fstr = "账务已平";
            }
            else
            {
                fstr = "账务未平";
            }
            if (!"yes".Equals(accountsOrder._cancel_auto))
            {
                Refresh();
            }
            // 订单类型为7时不执行后续的操作
            if (accountsOrder._order_type == "7")
            {
                return;
            }
            // Unlike the collection path, order type 6 still reaches HandleNM here; only type 7
            // returned above.
            HandleNM(fstr);

        }

        /// <summary>
        /// 全选账务
        /// </summary>
        public DelegateCommand<object> SelectAllCommand => new DelegateCommand<object>(ExecSelectAll, CanExecSelectAll);

        /// <summary>
        /// 全选账务执行
        /// </summary>
        private void ExecSelectAll(object o)
        {
            // A null parameter counts as unchecked; any other value must be a boxed bool or the
            // cast throws.
            bool isSelected = o == null ? false : (bool)o;
            SelectAll(isSelected);
        }

        /// <summary>
        /// 全选账务
        /// </summary>
        void SelectAll(bool isSelected)
        {
            // The selection list is emptied first so selecting all never leaves duplicates in
            // SelectedAccountsItems.
            SelectedAccountsItems.Clear();
            foreach (Accounts model in ThAccountsList)
            {
                model.IsCheck = isSelected;
            }
            // When selecting, every item in ThAccountsList is also added to SelectedAccountsItems
            // to match IsCheck; when clearing, IsAllChecked goes false and the list stays empty.
            if (isSelected)
            {
                IsAllChecked = true;
                foreach (Accounts model in ThAccountsList)
                {
                    SelectedAccountsItems.Add(model);
                }
            }
            else
            {
                IsAllChecked = false;
                SelectedAccountsItems.Clear();
            }

        }

        /// <summary>
        /// 是否可执行
        /// </summary>
        private bool CanExecSelectAll(object o)
        {
            // Select-all is never disabled.
            return true;
        }

        /// <summary>
        /// 单项账务选择
        /// </summary>
        public DelegateCommand<object> SelectItemCommand => new DelegateCommand<object>(ExecSelectItem, CanExecSelectItem);

        #endregion
    }
}
