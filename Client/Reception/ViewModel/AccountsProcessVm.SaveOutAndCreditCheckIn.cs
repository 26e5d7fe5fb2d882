/*
 * Runs checkout for the selected accounts entry in the reception accounts view and settles orders
 * of type "6" through the remote settlement service. SaveOut first refuses checkout while any
 * room-management record with state "1" exists for the order. It then branches on GroupMark, the
 * entry's _name and the list size. Each branch hands off to batch checkout, team checkout, single
 * CheckOut, HandleTKSK, SetFlashCheckin or SetAliCreditCheckin. Both methods read and update the
 * shared AccountsOrders and AccountsOrdersList state. SetAliCreditCheckin either opens the
 * collection window or posts a settlement entry and then calls CheckOut.
 */
using Common.Enums;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelModels;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Reception.AccountsProcessView;
using Reception.UserView;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Model.HotelService;
using Common;
using Reception.BusinessView;
using Telerik.Windows.Controls;
using TUOrder = Model.UserService.TUOrder;

namespace Reception.ViewModel
{
    public partial class AccountsProcessVm : BaseViewModel
    {
        /// <summary>
        /// 退房操作
        /// </summary>
        /// <returns></returns>
        public Boolean SaveOut()
        {
            // Only orders with an order number are checked for room-management records; entries
            // without one skip straight to the group branching.
            if (AccountsOrders._order_no != null)
            {
                // Any matching order with _room_manage_state "1" blocks checkout, and the method
                // returns false.
                ObservableCollection<TUOrder> UOrderList = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _hotelcode = AccountsOrders._hotelcode, _room_manage_state = "1", _order_no = AccountsOrders._order_no });
                if (UOrderList.Count > 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                    {
                        Message = "房管未解除,不允许退房"
                    });
                    return false;
                }
            }

            // The two group marks are handled separately; every other value, including null, falls
            // to the last branch.
            if (AccountsOrders.GroupMark == "1")
            {
                // This matches the entry by its display name, so the chooser window lists the
                // orders to check out as a batch.
                if (AccountsOrders._name == "全部订单")
                {
                    CheckOutChooseWindow checkOutWindow = new CheckOutChooseWindow(AccountsOrders);
                    checkOutWindow.ShowDialog();
                    OnBatchCheckClick(checkOutWindow.ResultList);
                    // Flash settlement runs only when the chosen count is one less than the list
                    // size. For example, a list of 4 entries with 3 chosen qualifies.
                    if (AccountsOrders._order_type == "7" && AccountsOrdersList.Count - 1 == checkOutWindow.ResultList.Count)
                    {
                        SetFlashCheckin();
                    }
                }
                else
                {
                    // With exactly two entries in the list, the selected order is settled here;
                    // larger lists go to CheckOut(null).
                    if (AccountsOrdersList.Count == 2)
                    {
                        if (AccountsOrders._cancel_auto == "yes")
                        {
                            // The first list entry's balance is raised by removeMoney; if Ye is
                            // null, the nullable sum stays null.
                            AccountsOrdersList[0].Ye = AccountsOrdersList[0].Ye + removeMoney;
                        }
                        // A zero-balance, zero-charge flash order is refused here before flash
                        // settlement runs.
                        if (AccountsOrders.Ye == 0 && AccountsOrders._order_type == "7")
                        {
                            if (AccountsOrders.Ff <= 0 && AccountsOrders._order_type == "7")
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                                {
                                    Message = "闪住订单不能零房费退房。"
                                });
                                return true;
                            }
                        }
                        // Type "7" orders go to flash settlement whatever their balance; every
                        // other type goes through HandleTKSK.
                        if (AccountsOrders._order_type == "7")
                        {
                            SetFlashCheckin();
                        }
                        else
                        {
                            HandleTKSK();
                        }
                    }
                    else
                    {
                        CheckOut(null);
                    }
                }
            }
            else if (AccountsOrders.GroupMark == "2")
            {
                if (AccountsOrders._name == "团队总账务")
                {
                    // With two entries, a zero balance goes to team checkout and anything else,
                    // including a null balance, to HandleTKSK.
                    if (AccountsOrdersList.Count == 2)
                    {
                        if (AccountsOrders.Ye == 0 && AccountsOrders.Ye != null)
                        {
                            CheckOutTeam();
                        }
                        else
                        {
                            HandleTKSK();
                        }
                        
                    }
                    else
                    {
                        // With more entries, the user picks orders in the chooser before any
                        // checkout happens.
                        CheckOutChooseWindow checkOutWindow = new CheckOutChooseWindow(AccountsOrders);
                        checkOutWindow.ShowDialog();
                        if (checkOutWindow.ResultList.Count > 0)
                        {
                            foreach (var item in checkOutWindow.ResultList)
                            {
                                // First() throws if a chosen order is not in AccountsOrdersList,
                                // so the chooser results must come from that list.
                                AccountsOrder acOrder = AccountsOrdersList.Where(p => p._order_no == item.AccOrder._order_no).First();
                                // Orders with a non-zero, non-null Ff skip the authority check;
                                // only the remaining orders need the TSQX0021 permission.
                                if (acOrder.Ff != 0 && acOrder.Ff != null)
                                {
                                    continue;
                                }

                                // One failed permission check returns false before
                                // OnBatchCheckClick, so none of the chosen orders are checked out.
                                if (!Common.User.VerifyAuthority(Constants.TSQX0021))
                                {
                                    return false;
                                }
                            }
                        }
                        OnBatchCheckClick(checkOutWindow.ResultList);
                        // The accounts grid is reloaded for selectedItemDg after the batch, so the
                        // displayed balances follow the checkout.
                        LoadingAccounts(selectedItemDg, null);

                    }

                }
                else
                {
                    if (AccountsOrders.Ye == 0 && AccountsOrders.Ye != null)
                    {
                        CheckOut(null);
                    }
                    else
                    {
                        HandleTKSK();
                    }
                }
            }
            else
            {
                // The order rows are fetched for every entry in this branch, but only
                // SetAliCreditCheckin uses them.
                ObservableCollection<TUOrder> OrderList = ServiceConnect.UserConnect.SearchUOrder(new TUOrder() { _order_no = AccountsOrders._order_no });
                if (AccountsOrders.Ye == 0 && AccountsOrders.Ye != null)
                {
                    if (AccountsOrders._order_type == "6" || AccountsOrders._order_type == "7")
                    {
                        // A zero balance with no positive Ff shows a message and performs no
                        // checkout. The method still reaches return true.
                        if (AccountsOrders.Ff <= 0)
                        {
                            if (AccountsOrders._order_type == "6")
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                                {
                                    Message = "信用住订单不能零房费退房。"
                                });
                            }
                            if (AccountsOrders._order_type == "7")
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                                {
                                    Message = "闪住订单不能零房费退房。"
                                });
                            }
                        }
                        else
                        {
                            CheckOut(null);
                        }
                    }
                    else
                    {
                        CheckOut(null);
                    }
                }
                else
                {
                    // With a non-zero or null balance, type "6" goes to credit settlement and type
                    // "7" to flash settlement; other types go to HandleTKSK.
                    if (AccountsOrders._order_type == "6" || AccountsOrders._order_type == "7")
                    {
                        if (AccountsOrders._order_type == "6")
                        {
                            SetAliCreditCheckin(OrderList);
                        }

                        if (AccountsOrders._order_type == "7")
                        {
                            SetFlashCheckin();
                        }

                    }
                    else
                    {
                        HandleTKSK();
                    }
                    
                }
            }
            // Only the room-management block and the failed permission check return false; every
            // other path returns true, including those that only show a message.
            return true;
        }

        /// <summary>
        /// 信用住结账
        /// </summary>
        /// <param name="OrderList"></param>
        private void SetAliCreditCheckin(ObservableCollection<TUOrder> OrderList)
        {
            // A positive FaceMoney that differs from Zsk takes the first path: balances are
            // recomputed and the collection window opens instead of remote settlement.
            if (AccountsOrders.FaceMoney > 0 && AccountsOrders.FaceMoney != AccountsOrders.Zsk)
            {
                #region 未全额授权(默认全入账)
                THAccounts acc = new THAccounts();
                // The search filter sets only the identifiers that are non-blank, so an empty
                // order number leaves _no unset.
                if (!string.IsNullOrWhiteSpace(AccountsOrders._order_no))
                {
                    acc._no = AccountsOrders._order_no;
                }
                if (!string.IsNullOrWhiteSpace(AccountsOrders.RelaCode))
                {
                    acc._rela_code = AccountsOrders.RelaCode;
                }
                //获取账务信息
                BalanceMode<Accounts> resultAcc0 = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(acc,"#");

                SetAccountOrderComputeData(resultAcc0, AccountsOrders);
                ShowCollectionWindow(AccountsOrders);
                #endregion
            }
            else if (AccountsOrders.Ff > 0)
            {
                #region 全额授权       
                // Both amounts are converted to cents, capped by a limit. For example, Ff 300 with
                // OrderAllRoomPrice 250 gives 25000, and Sp 50 with Guarantee 80 gives 5000.
                decimal income = AccountsOrders.Ff <= AccountsOrders.OrderAllRoomPrice ? (AccountsOrders.Ff * 100).Value : (AccountsOrders.OrderAllRoomPrice * 100).Value;
                decimal costliness = AccountsOrders.Sp <= AccountsOrders.Guarantee ? (AccountsOrders.Sp * 100).Value : (AccountsOrders.Guarantee * 100).Value;
                // If the order search returned nothing, no settlement, entry or message follows.
                if (OrderList.Count > 0)
                {
                    // The settlement call takes the AutoChargingService order type, so the needed
                    // fields are copied from the first UserService row.
                    Model.AutoChargingService.TUOrder order = new Model.AutoChargingService.TUOrder
                    {
                        _order_no = OrderList.First()._order_no,
                        _room_no = OrderList.First()._room_no,
                        _order_source = OrderList.First()._order_source,
                        _order_type = OrderList.First()._order_type,
                        _third_order_no=OrderList.First()._third_order_no
                    };
                    // Both cent amounts go to the settlement call. Whatever the result, an
                    // accounts entry is still posted, with msg recording success or failure.
                    string result = ServiceConnect.HotelConnect.CreditCheckInSettle(order, income, costliness);
                    string msg = "信用住结账成功";
                    if (result != Common.Constants.SUCCESS)
                    {
                        #region 失败日志
                        msg = "信用住结账失败";
                        TUCheckInLog log = new TUCheckInLog();
                        log._hotel_code = AccountsOrders._hotelcode;
                        log._ip = Common.User.GetUser()._ip;
                        log._name = Common.User.GetUser()._name;
                        log._room_no = AccountsOrders._room_no;
                        log._order_no = AccountsOrders._order_no;
                        // The cent amounts are turned back into money. For example, 25000 + 5000
                        // gives 300.00.
                        log._price = (income + costliness) / 100.00m;
                        log._business_type = "Y5-0";
                        log._business_detail = "退房日志(信用住订单结账失败/结账时间：" + DateTime.Now + "/房间号:" + log._room_no + "/金额：" + log._price + ")";
                        log._bigbusiness_type = "Y5";
                        log._create_time = DateTime.Now;
                        // The failure log is saved before the entry below, so a failed settlement
                        // is recorded even if posting also fails.
                        ServiceConnect.UserConnect.SaveUCheckInLog(log);
                        #endregion
                    }
                    THAccounts accounts = new THAccounts
                    {
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_code = AccountsOrders._room_code,
                        _room_no = AccountsOrders._room_no,
                        _business_type = "YW-JS-SK-AliCreditIn",
                        _business_detail = "信用住结账",
                        _money = (income + costliness) / 100.00m,
                        _custom_acc_no = AccountsOrders._member_acc_no,
                        _num = 1,
                        _class_no = AccountsOrders._in_class_no,
                        _archives_no = AccountsOrders._archives_no,
                        _creater = Common.User.GetUser()._user_id,
                        _remark = msg,
                        _payment_method = "ZFFS-AliCreditIn"
                    };
                    Model.MemberService.TUMember acc_no = new Model.MemberService.TUMember() { _acc_no = AccountsOrders._member_acc_no };
                    // The new record's identifier is written to the class's id member through the
                    // out argument.
                    var result1 = ServiceConnect.HotelConnect.CollectionHAccounts(accounts, acc_no, out id);
                    // Balances are refreshed and checkout runs only when posting succeeds;
                    // otherwise the method ends without a message.
                    if (result1.Equals(Constants.SUCCESS))
                    {
                        #region 更新账务
                        THAccounts acc = new THAccounts();
                        if (!string.IsNullOrWhiteSpace(AccountsOrders._order_no))
                        {
                            acc._no = AccountsOrders._order_no;
                        }
                        if (!string.IsNullOrWhiteSpace(AccountsOrders.RelaCode))
                        {
                            acc._rela_code = AccountsOrders.RelaCode;
                        }
                        //获取账务信息
                        BalanceMode<Accounts> resultAcc0 = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(acc,"#");
                        // Refresh runs before SetAccountOrderComputeData, so the recomputed
                        // figures come from the balance fetched just above.
                        Refresh();

                        SetAccountOrderComputeData(resultAcc0, AccountsOrders);
                        // CheckOut(null) completes checkout here, so SaveOut's type "6" path needs
                        // no further checkout step.
                        CheckOut(null);
                        #endregion
                    }
                }
                #endregion
            }
            else
            {
                // This is reached when FaceMoney is not positive or equals Zsk, and Ff is not
                // positive or null.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                {
                    Message = "信用住订单不能零房费退房。"
                });
            }
        }
    }
}
