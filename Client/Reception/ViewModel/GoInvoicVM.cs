/*
 * View model for a reception dialog that submits the order through HotelConnect.SaveGoInvoic. The
 * constructor stores the order and the original room-state model and loads the remark choices.
 * SaveHandle combines these with the selected remark into four request objects and sends them in
 * one call. It shows the returned message and refreshes the room cache on success. The outcome is
 * written to AccountsOrders.IsVerifyPassword and also returned. Property setters raise change
 * notifications under each property's own name.
 */
using System;
using System.Collections.ObjectModel;
using Model;
using Common.Event;
using Common;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using System.Windows;
using Common.ViewModelBase;
using TUOrder = Model.AutoChargingService.TUOrder;
using TUOrderRela = Model.UserService.TUOrderRela;
using TRRoom = Model.RoomService.TRRoom;

namespace Reception.ViewModel
{
    public class GoInvoicVM : BaseViewModel
    {
        private AccountsOrder _accountsOrders;


        private string _selectremark;

        private THAccounts _addHAccounts;

        ObservableCollection<THBusinessRemark> _businessremarklist;

        private bool _isAdd;

        private RoomMaxStateModel _maxstatemodel;

        public GoInvoicVM( AccountsOrder accountsorder, THAccounts addHAccounts, RoomMaxStateModel _maxmodel)
        {
            AccountsOrders = accountsorder;
           _MaxStateModel = _maxmodel;
            // Remarks are fetched once here, filtered by business type Constants.YWBZXX1, and are
            // not reloaded later.
            _BusinessRemarkList = HotelConnect.SearchHBusinessRemark(new THBusinessRemark { _busi_type = Constants.YWBZXX1 });
            // Starting with an empty string means SaveHandle sends "" rather than null as _go_why
            // when no remark is chosen.
            _SelectRemark = string.Empty;
        }


        /// <summary>
        /// 确认开始
        /// </summary>
        public bool SaveHandle()
        {
            TUOrderRela orderRela = new TUOrderRela();
            orderRela._rela_code = AccountsOrders.RelaCode;

            // The chosen remark text is the only user input that goes into the request.
            orderRela._go_why = _SelectRemark;

            orderRela._group_mark = AccountsOrders.GroupMark;
            // The guest name comes from _MaxStateModel rather than from the order, so that model
            // must be non-null before this method runs.
            TUOrder order = new TUOrder()
            {
                _order_no = AccountsOrders._order_no,
                _room_no = AccountsOrders._room_no,
                _room_code = AccountsOrders._room_code,
                _name = _MaxStateModel._name,
                _order_type = AccountsOrders._order_type,
                _order_source = AccountsOrders._order_source,
                _third_order_no = AccountsOrders._third_order_no,
                _cancel_auto = AccountsOrders._cancel_auto,
                _price = AccountsOrders.Ff
            };
            TRRoom tuRoomState = new TRRoom()
            {
               _room_state_code = _MaxStateModel._room_state_code
            };
            // _other is the total minus the room charge, rounded to two decimals; if either value
            // is null the difference becomes 0. For example, Zxf 350.456 and Ff 200 give 150.46.
            TUHistoryOrder oldOrder = new TUHistoryOrder()
            {
                _roomcharge = AccountsOrders.Ff,
                _other=Math.Round((AccountsOrders.Zxf - AccountsOrders.Ff) ?? 0m,2)
            };
            // The single returned string is both shown to the user and compared for success.
            string mseeage = HotelConnect.SaveGoInvoic(orderRela,order,tuRoomState,oldOrder);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = mseeage });
            // Only an exact match with Constants.SUCCESS counts as success; any other text is
            // treated as failure.
            if (mseeage.Equals(Constants.SUCCESS))
            {
                // The cache refresh uses the room code copied into the order above.
                MessageEx.RefreshRoomStateEx(order._room_code);//更新房间缓存
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            else
            {
                AccountsOrders.IsVerifyPassword = false;
                return false;
            }
        }


        /// <summary>
        /// 订单属性
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                // Lazy creation means readers such as SaveHandle get an empty order instead of
                // null, even after the setter is given null.
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }
                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 选择。
        /// </summary>
        public string _SelectRemark
        {
            get { return _selectremark; }
            set
            {
                _selectremark = value;
                RaisePropertyChanged("_SelectRemark");
            }
        }


        /// <summary>
        /// 添加账务
        /// </summary>
        public THAccounts AddHAccounts
        {
            get
            {
                if (_addHAccounts == null)
                {
                    _addHAccounts = new THAccounts();
                }
                return _addHAccounts;
            }
            set
            {
                _addHAccounts = value;
                RaisePropertyChanged("AddHAccounts");
            }
        }
        /// <summary>
        /// 业务备注
        /// </summary>
        public ObservableCollection<THBusinessRemark> _BusinessRemarkList
        {
            get
            {
                if (_businessremarklist == null)
                {
                    _businessremarklist = new ObservableCollection<THBusinessRemark>();
                }
                return _businessremarklist;
            }
            set
            {
                _businessremarklist = value;
                RaisePropertyChanged("_BusinessRemarkList");
            }
        }

        /// <summary>
        /// A bindable flag that SaveHandle does not read.
        /// </summary>
        public bool IsAdd
        {
            get { return _isAdd; }
            set 
            {
                _isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        /// <summary>
        /// 原房态
        /// </summary>
        public RoomMaxStateModel _MaxStateModel
        {
            // Unlike the other properties, this getter does not create a default and can return
            // null.
            get { return _maxstatemodel; }
            set 
            {
                _maxstatemodel = value;
                RaisePropertyChanged("_MaxStateModel");
            }
        }

    }
}
