/*
 * Checks an accounts order out of its room. It takes the given order, or AccountsOrders when none
 * is passed, and runs several guard checks; any failing guard ends the call. It then clears the
 * door-lock cards and builds the relation, order, room and history objects for SaveOut. The exact
 * text SaveOut returns picks the follow-up branch: union, single or special-type checkout, or the
 * remaining successful checkouts. Each branch refreshes room state, marks the main order out and
 * may print the detailed bill or close a window. Unless SaveOut throws, the door-lock navigation
 * request and Refresh run afterwards, whatever text came back.
 */
namespace Reception.ViewModel
{
    #region

    using Common;
    using Common.Event;
    using Common.ViewModelBase;
    using GalaSoft.MvvmLight.Messaging;
    using Model.HotelModels;
    using Model.HotelService;
    using Model.UserModels;
    using Reception.AccountsProcessView;
    using Common.Control;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using TUOrder = Model.AutoChargingService.TUOrder;
    using TUOrderRela = Model.UserService.TUOrderRela;
    using TRRoom = Model.RoomService.TRRoom;

    #endregion

    /// <summary>
    /// 账务处理viewModel
    /// </summary>
    public partial class AccountsProcessVm : BaseViewModel
    {
        /// <summary>
        /// Both parameters are optional. With no order, the view model's current AccountsOrders is
        /// checked out. isHasOKRoom is not read anywhere in this body.
        /// </summary>
        private void CheckOutCopy(AccountsOrder _accOrder = null, bool isHasOKRoom = false)
        {
            TUOrderRela _HTuOrderRela = new TUOrderRela();

            // Records whether the caller passed no order, because the balance and authority check
            // below only applies to that default case.
            bool isDefaultOrder = _accOrder == null;
            if (_accOrder == null)
            {
                _accOrder = AccountsOrders;
            }

            // The room is looked up by the order's room code within the current user's hotel, and
            // the first match is used.
            Model.RoomService.TRRoom room = Model.ServiceConnect.RoomConnect.SearchRRoom(new Model.RoomService.TRRoom()
            {
                _room_code = _accOrder._room_code,
                _hotel_code = User.GetHotel()._hotel_code,
            }).FirstOrDefault();

            TRRoom _tr_room = new TRRoom();
            // Only the room state code is copied into the room object sent to SaveOut; no other
            // room field is set.
            _tr_room._room_state_code = room._room_state_code;

            //判断是否有金额
            if (isDefaultOrder && _accOrder.Ff <= 0 && _accOrder.MainMark != "1" && !User.VerifyAuthority(Constants.TSQX0021))
            {
                // Ends silently when all four hold: no order was passed, Ff is zero or less, the
                // order is not the main one (MainMark "1"), and the user lacks authority TSQX0021.
                // For example, Ff = 0, MainMark "0" and no authority means nothing happens.
                return;
            }

            if (_accOrder.MainMark != "1")
            {
                // Orders with MainMark "1" skip this check. For the others, when SearchHouseSet
                // returns true, the room's service state must be ROOM_CHK_OK, or a message is
                // shown and checkout stops.
                if (HousekeepSetControl.SearchHouseSet() && room._room_service_state_code != "ROOM_CHK_OK")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该房间是非OK状态,不允许退房!" });
                    return;
                }
            }
            //把在线读卡器读取卡数据全部删除
            Boolean isSave = DoorLockProcess.ClearCardBeforeCheckOut(_accOrder._room_no, _accOrder._check_in_time, _accOrder._due_check_out_time);
            // If clearing the card data fails, the method ends here without showing any message of
            // its own.
            if (!isSave)
            {

                return;
            }
            // The relation code and group mark tell SaveOut whether this order belongs to a union
            // or a group.
            _HTuOrderRela._rela_code = _accOrder.RelaCode;
            _HTuOrderRela._group_mark = _accOrder.GroupMark;

            TUOrder _tu_order = new TUOrder();
            _tu_order._order_no = _accOrder._order_no;
            _tu_order._room_no = _accOrder._room_no;
            _tu_order._room_code = _accOrder._room_code;
            _tu_order._member_acc_no = _accOrder._member_acc_no;
            _tu_order._name = _accOrder.Name;
            _tu_order._unit_acc_no = _accOrder._unit_acc_no;
            _tu_order._room_no = _accOrder._room_no;
            _tu_order._check_in_time = _accOrder._check_in_time;
            _tu_order._due_check_out_time = _accOrder._due_check_out_time;
            _tu_order._price = _accOrder._price;
            _tu_order._remark = _accOrder._remark;
            _tu_order._standard_type = _accOrder._standard_type;
            _tu_order._standard = _accOrder._standard;
            _tu_order._medi_code = _accOrder._medi_code;
            _tu_order._order_source = _accOrder._order_source;
            _tu_order._order_type = _accOrder._order_type;
            _tu_order._cancel_auto = _accOrder._cancel_auto;
            _tu_order._receptionist = _accOrder._receptionist;

            TUHistoryOrder _tu_history_order = new TUHistoryOrder();

            // Balance rows are fetched by order number and room number, and only the first row is
            // used.
            ObservableCollection<Accounts> _accounts = Model.ServiceConnect.HotelConnect.SelectHAccountsYuee(new THAccounts() { _no = _accOrder._order_no, _room_no = _tu_order._room_no });
            // With no rows both history amounts are 0. Otherwise, for example, Zxf 500 and Ff 300
            // give a roomcharge of 300 and an other amount of 200.
            _tu_history_order._roomcharge = (_accounts.Count == 0 ? 0 : _accounts.FirstOrDefault().Ff);
            _tu_history_order._other = (_accounts.Count == 0 ? 0 : _accounts.FirstOrDefault().Zxf) - (_accounts.Count == 0 ? 0 : _accounts.FirstOrDefault().Ff);

            string result = string.Empty;

            try
            {
                // SaveOut returns a message string. If it throws instead, the error is shown and
                // the method returns, which skips navigation and Refresh.
                result = Model.ServiceConnect.HotelConnect.SaveOut(_HTuOrderRela, _tu_order, _tr_room, _tu_history_order);
            }
            catch (Exception e)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
                return;
            }

            if (!string.IsNullOrWhiteSpace(result))
            {
                // Any non-blank result is shown, whether it reports success or failure.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result });
            }

            //如果是联房 退房 flag
            if (result == "联房退房成功")
            {
                // The union-checkout branch runs only on an exact match of the returned text.
                MessageEx.RefreshRoomStateEx(_tu_order._room_code);
                QunarCheckOut(_HTuOrderRela, _tu_order);
                AccountsOrder _tmpAccountsOrder = AccountsOrdersList.FirstOrDefault(c => c.MainMark == "1");

                if (_tmpAccountsOrder != null)
                {
                    _tmpAccountsOrder.IsOut = true;
                }

                // These totals are lifted decimals, so if any row's Zxf or Zsk is null, that sum
                // becomes null. For two linked rooms with Zxf 300 and 200, unionZxf is 500.
                decimal? unionZxf = 0;
                decimal? unionZsk = 0;
                THAccounts _AAccounts = new THAccounts();
                _AAccounts._rela_code = _accOrder.RelaCode;
                Model.ServiceConnect.HotelConnect.SelectHAccountsYuee(_AAccounts).ToList().ForEach(p =>
                {
                    unionZxf = unionZxf + p.Zxf;
                    unionZsk = unionZsk + p.Zsk;
                });
                _accOrder.Zxf = unionZxf;
                _accOrder.Zsk = unionZsk;
                PrintMXZD(_accOrder);

                // Type "7" orders close the Crip window. Every other type closes the advanced or
                // the normal window, chosen by the ZwzqInterFace flag of the first hotel's version
                // type.
                if (_accOrder._order_type == "7")
                {
                    //CRIP退出
                    Messenger.Default.Send<NotificationMessage, CripAccountsProcessWindow>(new NotificationMessage("关闭CripAccountsProcessWindow窗口"));
                }
                else
                {
                    THUser usermodel = Common.User.GetUser();
                    MaleControlByVesersiontype ff = Common.User.VerifyByVersiontype(usermodel._hHotels[0]._version_type);
                    if (ff.ZwzqInterFace)
                    {
                        Messenger.Default.Send<NotificationMessage, AccountsProcessAdvancedWindow>(new NotificationMessage("关闭AccountsProcessAdvancedWindow窗口"));
                    }
                    else
                    {
                        Messenger.Default.Send<NotificationMessage, AccountsProcessWindow>(new NotificationMessage("关闭AccountsProcessWindow窗口"));
                    }
                }
                //如果不是团队，并且退房成功返回，不是全部退房
            }
            else if ((_accOrder.GroupMark != "1" && _accOrder.GroupMark != "2") && result == "退房成功" && _accOrder._order_type != "6" && _accOrder._order_type != "7")
            {
                // This branch covers non-group orders (GroupMark not "1" or "2") of types other
                // than "6" and "7". It prints the bill with the totals the order already holds.
                MessageEx.RefreshRoomStateEx(_tu_order._room_code);
                QunarCheckOut(_HTuOrderRela, _tu_order);
                AccountsOrder _tmpAccountsOrder = AccountsOrdersList.FirstOrDefault(c => c.MainMark == "1");

                if (_tmpAccountsOrder != null)
                {
                    _tmpAccountsOrder.IsOut = true;
                }
                PrintMXZD(_accOrder);


                THUser usermodel = Common.User.GetUser();
                MaleControlByVesersiontype ff = Common.User.VerifyByVersiontype(usermodel._hHotels[0]._version_type);
                if (ff.ZwzqInterFace)
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessAdvancedWindow>(new NotificationMessage("关闭AccountsProcessAdvancedWindow窗口"));
                }
                else
                {
                    Messenger.Default.Send<NotificationMessage, AccountsProcessWindow>(new NotificationMessage("关闭AccountsProcessWindow窗口"));
                }
            }
            else
            {
                //CRIP LD专享退房
                if ((_accOrder.GroupMark != "1" && _accOrder.GroupMark != "2") && result == "退房成功" && (_accOrder._order_type == "6" || _accOrder._order_type == "7"))
                {
                    // Types "6" and "7" follow the same steps as the single checkout but skip
                    // QunarCheckOut. Each type closes its own window.
                    MessageEx.RefreshRoomStateEx(_tu_order._room_code);
                    AccountsOrder _tmpAccountsOrder = AccountsOrdersList.FirstOrDefault(c => c.MainMark == "1");
                    if (_tmpAccountsOrder != null)
                    {
                        _tmpAccountsOrder.IsOut = true;
                    }
                    PrintMXZD(_accOrder);
                    if (_accOrder._order_type == "6")
                    {
                        Messenger.Default.Send<NotificationMessage, CreditInAccountsProcessWindow>(new NotificationMessage("关闭CreditInAccountsProcessWindow窗口"));
                    }
                    if (_accOrder._order_type == "7")
                    {
                        Messenger.Default.Send<NotificationMessage, CripAccountsProcessWindow>(new NotificationMessage("关闭CripAccountsProcessWindow窗口"));
                    }
                }
                else if (result == "退房成功")
                {

                    // The remaining successful checkouts are group orders with GroupMark "1" or
                    // "2". No window-close message is sent for them, and only GroupMark "2" prints
                    // a bill.
                    MessageEx.RefreshRoomStateEx(_tu_order._room_code);
                    QunarCheckOut(_HTuOrderRela, _tu_order);
                    // For GroupMark 2 the totals are reloaded with the team's MaleCode before the
                    // bill is printed. When TeamInformation is not loaded, no MaleCode is passed.
                    if (_accOrder.GroupMark == "2")
                    {
                       
                        var _modal = Model.ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts() { _no = _accOrder._order_no }, (TeamInformation == null ? null : TeamInformation.MaleCode));
                        // MaleCode is stored on AccountsOrders, not on _accOrder. These differ
                        // when the caller passed an order.
                        AccountsOrders.MaleCode = (TeamInformation == null ? null : TeamInformation.MaleCode);
                        SetAccountOrderComputeData(_modal, _accOrder);
                        PrintMXZD(_accOrder);

                    }
                    // In every successful branch, the first order in AccountsOrdersList with
                    // MainMark "1" is flagged as out, if one exists.
                    AccountsOrder _tmpAccountsOrder = AccountsOrdersList.FirstOrDefault(c => c.MainMark == "1");

                    if (_tmpAccountsOrder != null)
                    {
                        _tmpAccountsOrder.IsOut = true;
                    }
                }
            }
          

            //首先跳转到主界面
            NaviGationSystem _HNaviGationSystem = new NaviGationSystem();
            // This step runs after every result that did not throw, including failure messages.
            String _HotelCode = Common.User.GetHotel()._hotel_code;
            // When the hotel's navigation system is open, the room is looked up by hotel and room
            // number using First(). A checkout request is sent only if the room's interface code
            // equals the door-lock brand name. Refresh then reloads the room states.
            _HNaviGationSystem.HotelCode = _HotelCode;
            //查询当前酒店是否需要开启导航系统
            NaviGationSystem _NaviGationSystem = Model.ServiceConnect.HotelConnect.GetNaviGationIsReboot(_HNaviGationSystem);
            //如果开启
            if (_NaviGationSystem.IsOpen)
            {
                //获取退房的房间号
                String InterfaceCode = Model.ServiceConnect.RoomConnect.SearchRRoom(new Model.RoomService.TRRoom()
                {
                    _hotel_code = _HotelCode,
                    _room_no = _tu_order._room_no
                }).First()._interface_code;
                //如果当前是门锁系统
                if (Model.NavigationSystem.NavigaitonByDoorlock.DoorlockBrand.ToString().Equals(InterfaceCode))
                {
                    //则进入门锁系统
                    Model.ServiceConnect.HotelConnect.RequestNaviGationSystem(_HotelCode, _tu_order._room_no, string.Empty, NaviGationSystemTypeEnum.doorlock, "checkout");
                }
            }
            //刷新房态
            Refresh();
        }
    }
}
