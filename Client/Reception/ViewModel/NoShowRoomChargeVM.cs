/*
 * Books a no-show room charge on an order. The constructor keeps the caller's posting collection
 * and order and selects the full-day rate. The five rate flags act as mutually exclusive options:
 * turning one on clears the others, sets the order's PayDeposit from its room price and sets
 * Minimum. OkClick builds a no-show posting with the current shift number. It then either adds it
 * only to the local order totals and posting list (flag "1") or saves it to the server at once.
 */
using Common;
using Common.Event;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Reception.ViewModel
{
    public class NoShowRoomChargeVM : Common.ViewModelBase.BaseViewModel
    {
        #region MyRegion
        private string _Remark;
        private string _ReservePerson;
        private decimal _NoShowRoomFee;
        private double _Minimum;
        private AccountsOrder _accountsOrders;
        private bool _isFull;
        private bool _isHalf;
        private bool _isHour;
        private bool _isDiscount;
        private bool _isExtra;
        private ObservableCollection<Accounts> _addAccounts;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="accountsorder">订单实体</param>
        /// <param name="accountslist">账务集合</param>
        public NoShowRoomChargeVM(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist)
        {
            // The same collection object the caller passed, so the insert done by OkClick with
            // flag "1" is seen by the caller.
            AddAccountsList = accountslist;
            AccountsOrders = accountsorder;
            ReservePerson = AccountsOrders.Uname;
            // Setting IsFull runs its setter, so the order's PayDeposit starts equal to its
            // _price.
            IsFull = true;
        }

        /// <summary>
        /// 保存事件
        /// </summary>
        /// <param name="flag">0代表确认，1代表签单</param>
        /// <returns></returns>
        public bool OkClick(string flag)
        {
            if (NoShowRoomFee < 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "房费不能等于0" });
                return false;

            }
            // Fetched before either branch, so the shift number is stamped on the posting whether
            // it is saved now or only added locally.
            string clsno = HotelConnect.SearchHShiftNo();
            // The number falls back to RelaCode when the order has no _order_no. Business type and
            // detail are fixed, with one unit and one room night.
            THAccounts accounts = new THAccounts { _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode, _room_code = AccountsOrders._room_code, _room_no = AccountsOrders._room_no, _money = NoShowRoomFee, _class_no = clsno, _archives_no = AccountsOrders._archives_no, _creater = User.GetUser()._user_id, _remark = Remark, _num = 1, _business_type = "YW-SR-FF-NOSHOW", _business_detail = "NoShow房费", _room_night_no = 1 };
            // The settlement lookup by the no-show code supplies only the display name used for
            // the locally added row.
            THSettlement thSettlement = HotelConnect.SearchHSettlement(new THSettlement { _code = "YW-SR-FF-NOSHOW" }).FirstOrDefault();

            string name = "";
            name = thSettlement._name;


            // Flag "1" writes nothing to the server here: it updates the order totals in memory
            // and puts the new row into AddAccountsList.
            if (flag.Equals("1"))
            {
                // Null totals are treated as 0 before adding, so a null Zxf becomes the fee
                // itself.
                AccountsOrders.Zsk = AccountsOrders.Zsk ?? 0;
                AccountsOrders.Zxf = AccountsOrders.Zxf ?? 0;

                AccountsOrders.Zxf = AccountsOrders.Zxf + NoShowRoomFee;
                // Balance is total received minus total spent minus Totalys, rounded to 2 places;
                // e.g. Zsk 500, Zxf 200 plus a fee of 100, Totalys 0 give Zxf 300 and Ye 200.
                AccountsOrders.Ye = Math.Round(((AccountsOrders.Zsk ?? 0) - (AccountsOrders.Zxf ?? 0)) - (AccountsOrders.Totalys ?? 0), 2);
                // Inserted at index 0 so the new charge is listed first; it copies the posting's
                // fields and adds the looked-up BusinessName.
                AddAccountsList.Insert(0, new Accounts { _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode, _room_no = AccountsOrders._room_no, _money = this.NoShowRoomFee, _class_no = clsno, _remark = Remark, _creater = User.GetUser()._user_id, _business_type = accounts._business_type, _business_detail = accounts._business_detail, BusinessName = name, _room_code = AccountsOrders._room_code, _archives_no = AccountsOrders._archives_no, _num=1 });
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            else
            {
                // Any other flag saves the posting straight away and shows a message either way;
                // PayDeposit and the local list are left unchanged.
                if (!HotelConnect.SaveHAccounts(accounts))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存失败" });
                    return false;

                }
                else
                {

                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存成功" });
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }

            }


        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                _Remark = value;
                RaisePropertyChanged("Remark");
            }
        }
        /// <summary>
        /// 预订人
        /// </summary>
        public string ReservePerson
        {
            get
            {
                return _ReservePerson;
            }
            set
            {
                _ReservePerson = value;
                RaisePropertyChanged("ReservePerson");
            }
        }
        /// <summary>
        /// NOSHOW房费
        /// </summary>
        public decimal NoShowRoomFee
        {
            get
            {
                return _NoShowRoomFee;
            }
            set
            {
                _NoShowRoomFee = value;
                RaisePropertyChanged("NoShowRoomFee");
            }
        }
        /// <summary>
        /// 金额范围
        /// </summary>
        public double Minimum
        {
            get
            {
                return _Minimum;
            }
            // Set to 0 by every rate option except IsDiscount, which sets Double.MinValue.
            set
            {
                _Minimum = value;
                RaisePropertyChanged("Minimum");
            }
        }
        /// <summary>
        /// 订单实体
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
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
        /// NOSHOW全天房费
        /// </summary>
        public bool IsFull
        {
            get
            {
                return _isFull;
            }
            set
            {
                _isFull = value;
                RaisePropertyChanged("IsFull");
                // The flag is stored and announced before the others are cleared; clearing another
                // flag to false does nothing more in its setter, so the chain stops after one
                // level.
                if (IsFull)
                {
                    AccountsOrders.PayDeposit = AccountsOrders._price;
                    IsHalf = false;
                    IsHour = false;
                    IsDiscount = false;
                    IsExtra = false;
                    Minimum = 0;
                }
            }
        }
        /// <summary>
        /// NOSHOW半天房费
        /// </summary>
        public bool IsHalf
        {
            get
            {
                return _isHalf;
            }
            set
            {
                _isHalf = value;
                RaisePropertyChanged("IsHalf");
                if (IsHalf)
                {
                    // Half-day rate, e.g. a _price of 300 gives PayDeposit 150. The hourly,
                    // discount and extra-bed options all set the full _price.
                    AccountsOrders.PayDeposit = AccountsOrders._price / 2;
                    IsFull = false;
                    IsHour = false;
                    IsDiscount = false;
                    IsExtra = false;
                    Minimum = 0;
                }
            }
        }
        /// <summary>
        /// NOSHOW小时房费
        /// </summary>
        public bool IsHour
        {
            get
            {
                return _isHour;
            }
            set
            {
                _isHour = value;
                RaisePropertyChanged("IsHour");
                if (IsHour)
                {
                    AccountsOrders.PayDeposit = AccountsOrders._price;
                    IsFull = false;
                    IsHalf = false;
                    IsDiscount = false;
                    IsExtra = false;
                    Minimum = 0;
                }
            }
        }
        /// <summary>
        /// NOSHOW优惠房费
        /// </summary>
        public bool IsDiscount
        {
            get
            {
                return _isDiscount;
            }
            set
            {
                _isDiscount = value;
                RaisePropertyChanged("IsDiscount");
                if (IsDiscount)
                {
                    AccountsOrders.PayDeposit = AccountsOrders._price;
                    IsFull = false;
                    IsHalf = false;
                    IsHour = false;
                    IsExtra = false;
                    Minimum = Double.MinValue;
                }
            }
        }
        /// <summary>
        /// NOSHOW加床费
        /// </summary>
        public bool IsExtra
        {
            get
            {
                return _isExtra;
            }
            set
            {
                _isExtra = value;
                RaisePropertyChanged("IsExtra");
                if (IsExtra)
                {
                    AccountsOrders.PayDeposit = AccountsOrders._price;
                    IsFull = false;
                    IsHalf = false;
                    IsHour = false;
                    IsDiscount = false;
                    Minimum = 0;
                }
            }
        }

        /// <summary>
        /// 操作项目集合
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (_addAccounts == null)
                {
                    _addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set
            {
                _addAccounts = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }
    }
}
