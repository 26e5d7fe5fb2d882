/*
 * Builds the room list for a check-out chooser window from the orders that share the current
 * order's RelaCode. It marks each room as selectable or not from its remark and, depending on
 * GroupMark and a housekeeping setting, also from its inspection state and its balance. For
 * GroupMark "1" every row is then labelled with the shared alliance balance state. OK checks the
 * selection, gives the chosen rows to the window through ResultList and asks it to close through
 * the MVVM Light Messenger. Cancel sends the same close message without setting a result.
 */
namespace Reception.ViewModel
{
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Common.ViewModelBase;
    using Common.Event;
    using Model.UserModels;
    using Model.ServiceConnect;
    using Model.HotelService;
    using Model.UserService;
    using Common;

    public class CheckOutChooseViewModel : BaseViewModel
    {
        /// <summary>
        /// The window is kept so that ExecOk can pass the selected rows back through its
        /// ResultList.
        /// </summary>
        private AccountsProcessView.CheckOutChooseWindow Wnd = null;

        #region 构造函数

        public CheckOutChooseViewModel(AccountsOrder AccountsOrders, AccountsProcessView.CheckOutChooseWindow wnd)
        {
            _accountsOrders = AccountsOrders;
            // A copy of GroupMark is kept for ExecOk, which only has the selected rows to work
            // with.
            groupMark = AccountsOrders.GroupMark;
            Wnd = wnd;
            Init();
        }

        private string groupMark = string.Empty;

        private void Init()
        {
            List<AccStatData> accList = new List<AccStatData>();

            // Per-order team balances are fetched only for GroupMark "2"; for any other mark
            // accList stays empty.
            if (_accountsOrders.GroupMark == "2")
            {
                accList = HotelConnect.GetAllTeamData(_accountsOrders.RelaCode);
            }

            CheckOutRoomModel checkOutRoomModel;
            ObservableCollection<AccountsOrder> orders = UserConnect.QueryUOrder(new TUOrder
            {
                _rela_code = _accountsOrders.RelaCode,
                _in_state1 = "3",
                _in_state2 = "#"
            });

            // When this setting returns true, the inspection state is shown and also required for
            // selection. When it returns false, only the remark and the balance count.
            if (Common.Control.HousekeepSetControl.SearchHouseSet())
            {
                foreach (var item in orders)
                {
                    checkOutRoomModel = new CheckOutRoomModel();
                    checkOutRoomModel.RoomManageInfo = item._room_manage_remark;
                    checkOutRoomModel.Name = item._name;
                    checkOutRoomModel.RoomNo = item._room_no;
                    checkOutRoomModel.AccOrder = item;
                    // Any code other than the three known ones, including null, is shown as
                    // "没有查房".
                    if (item.RoomServiceStateCode == "ROOM_CHK_OK")
                    {
                        checkOutRoomModel.RoomServiceStateCode = "查房成功";
                    }
                    else if (item.RoomServiceStateCode == "ROOM_CHKING_STATE")
                    {
                        checkOutRoomModel.RoomServiceStateCode = "查房中";
                    }
                    else if (item.RoomServiceStateCode == "ROOM_CHK_WAIT_STATE")
                    {
                        checkOutRoomModel.RoomServiceStateCode = "等待查房";
                    }
                    else
                    {
                        checkOutRoomModel.RoomServiceStateCode = "没有查房";
                    }

                    // GroupMark "1" uses the remark alone here; its balance is checked for the
                    // whole group after the loop.
                    if (_accountsOrders.GroupMark == "1")
                    {
                        if (string.IsNullOrWhiteSpace(checkOutRoomModel.RoomManageInfo))
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                        // This check runs after the remark check, so for GroupMark "1" a room needs
                        // both an empty remark and a successful inspection to stay selectable.
                        if (checkOutRoomModel.CanSelected && item.RoomServiceStateCode == "ROOM_CHK_OK")
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                    }
                    else if (_accountsOrders.GroupMark == "2")
                    {
                        foreach (var acc in accList)
                        {
                            if (item._order_no == acc.OrderNo)
                            {
                                // A DisYe of exactly 0 gives "0". Otherwise YsYt is joined with
                                // DisYe rounded to two places, so 12.346 shows as "12.35" after
                                // YsYt. A null DisYe is not equal to 0, so it takes the joining
                                // branch with 0. If no entry's OrderNo matches, BalanceNum is not
                                // assigned here.
                                checkOutRoomModel.BalanceNum = acc.DisYe == 0 ? "0" : acc.YsYt + (float)Math.Round(acc.DisYe ?? 0, 2);
                                break;
                            }
                        }
                        // Only the exact string "0" counts as settled, so any joined balance text
                        // makes the room unselectable.
                        if (string.IsNullOrWhiteSpace(checkOutRoomModel.RoomManageInfo) && checkOutRoomModel.BalanceNum == "0")
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                        // As in the GroupMark "1" case, this assignment combines the
                        // remark-and-balance result above with the inspection result.
                        if (checkOutRoomModel.CanSelected && item.RoomServiceStateCode == "ROOM_CHK_OK")
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                    }

                    CheckOutRoomModelList.Add(checkOutRoomModel);
                }
            }
            else
            {
                foreach (var item in orders)
                {
                    checkOutRoomModel = new CheckOutRoomModel();
                    checkOutRoomModel.RoomManageInfo = item._room_manage_remark;
                    checkOutRoomModel.Name = item._name;
                    checkOutRoomModel.RoomNo = item._room_no;
                    checkOutRoomModel.AccOrder = item;
                    // Without the housekeeping setting the inspection column is blank, and
                    // selection ignores inspection state.
                    checkOutRoomModel.RoomServiceStateCode = "";

                    if (_accountsOrders.GroupMark == "1")
                    {
                        if (string.IsNullOrWhiteSpace(checkOutRoomModel.RoomManageInfo))
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                    }
                    else if (_accountsOrders.GroupMark == "2")
                    {
                        foreach (var acc in accList)
                        {
                            if (item._order_no == acc.OrderNo)
                            {
                                checkOutRoomModel.BalanceNum = acc.DisYe == 0 ? "0" : acc.YsYt + (float)Math.Round(acc.DisYe ?? 0, 2);
                                break;
                            }
                        }
                        if (string.IsNullOrWhiteSpace(checkOutRoomModel.RoomManageInfo) && checkOutRoomModel.BalanceNum == "0")
                        {
                            checkOutRoomModel.CanSelected = true;
                        }
                        else
                        {
                            checkOutRoomModel.CanSelected = false;
                        }
                    }

                    CheckOutRoomModelList.Add(checkOutRoomModel);
                }
            }
            //联房退房时，如果账务未平，保留一间房不能退房
            if (_accountsOrders.GroupMark == "1")
            {
                // Every row gets the same label from the combined balance. This is why ExecOk can
                // read the label from any selected row.
                decimal balance = GetUnionRoomBalanceData(_accountsOrders.RelaCode);
                if (balance == 0)
                {
                    // Only the rows are changed, not the collection. The early return skips the
                    // "账务未平" labelling below.
                    CheckOutRoomModelList.ToList().ForEach(x =>
                    {
                        x.BalanceNum = "账务已平";
                    });
                    return;
                }
                CheckOutRoomModelList.ToList().ForEach(x =>
                {
                    x.BalanceNum = "账务未平";
                });
            }
        }

        #endregion

        #region 联房账务查询

        /// <summary>
        /// Reads the combined account state for the whole RelaCode and converts its Ye value to
        /// decimal. Init compares that value with 0.
        /// </summary>
        private decimal GetUnionRoomBalanceData(string relaCode)
        {
            decimal balance = 0;
            AccStatData acc = new AccStatData();
            acc = HotelConnect.GetAllianceAccStat(relaCode);
            balance = Convert.ToDecimal(acc.Ye);
            return balance;
        }

        #endregion

        #region 

        private ObservableCollection<CheckOutRoomModel> _CheckOutRoomModelList = new ObservableCollection<CheckOutRoomModel>();
        public ObservableCollection<CheckOutRoomModel> CheckOutRoomModelList
        {
            get
            {
                return _CheckOutRoomModelList;
            }
            set
            {
                _CheckOutRoomModelList = value;
                RaisePropertyChanged("CheckOutRoomModelList");
            }
        }

        /// <summary>
        /// Replaced by the constructor argument before Init runs.
        /// </summary>
        private AccountsOrder _accountsOrders = new AccountsOrder();

        private bool _OkIsEnabled = true;
        public bool OkIsEnabled
        {
            get
            {
                return _OkIsEnabled;
            }
            set
            {
                _OkIsEnabled = value;
                RaisePropertyChanged("OkIsEnabled");
            }
        }

        #endregion

        #region 确定按钮的操作

        public DelegateCommand<ObservableCollection<object>> OkCommand
        {
            get
            {
                // A new command is built on every read of the property. CanExecOk always returns
                // true, so the button stays enabled and the checks live in ExecOk.
                return new DelegateCommand<ObservableCollection<object>>(this.ExecOk, this.CanExecOk);
            }
        }

        private void ExecOk(ObservableCollection<object> oo)
        {
            // An empty selection is refused with a message and the window stays open.
            if (oo.Count==0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "必须选择一间房！" });
                return;
            }
            List<CheckOutRoomModel> Result = new List<CheckOutRoomModel>();
            foreach (var o in oo)
            {
                CheckOutRoomModel c = o as CheckOutRoomModel;
                Result.Add(c);
            }

            //联房退房时，如果账务未平，保留一间房不能退房
            if (groupMark == "1")
            {
                // Selecting every row of an unsettled group is refused. With 3 rooms and a
                // non-zero balance, selecting all 3 is blocked, but selecting 2 goes through.
                // Result[0] is enough to check, because Init gives all rows the same label.
                if (CheckOutRoomModelList.Count == oo.Count() && Result[0].BalanceNum == "账务未平")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "联房退房账务未平必须保留一间房！" });
                    return;
                }
            }

            // ResultList is set before the close message, so the window holds the result once it
            // closes.
            Wnd.ResultList = Result;
            // The second type argument makes the Messenger deliver this message only to recipients
            // of type CheckOutChooseWindow.
            Messenger.Default.Send<NotificationMessage, AccountsProcessView.CheckOutChooseWindow>(new NotificationMessage("关闭CheckOutChooseWindow"));
        }

        private bool CanExecOk(ObservableCollection<object> oo)
        {
            return true;
        }

        #endregion

        #region 取消按钮的操作

        public DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(this.ExecCancel, this.CanExecCancel);
            }
        }

        private void ExecCancel()
        {
            // Closes the window the same way as OK, but ResultList is not set.
            Messenger.Default.Send<NotificationMessage, AccountsProcessView.CheckOutChooseWindow>(new NotificationMessage("关闭CheckOutChooseWindow"));
        }

        private bool CanExecCancel()
        {
            return true;
        }

        #endregion
    }
}
