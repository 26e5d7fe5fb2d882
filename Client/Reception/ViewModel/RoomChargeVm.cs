/*
 * Adds one room-charge entry to an order in one of five modes: full day, half day, hourly,
 * discount or extra bed. The five bool properties are kept mutually exclusive. Turning one on sets
 * PayDeposit from the order's _price, clears the others and sets the Minimum the view gets.
 * OkClick checks and rounds the amount, builds a THAccounts whose business type and room nights
 * come from the active mode, and looks up the settlement name for that type. When flag is "1", it
 * only adds the entry at the top of the caller's list and updates the running totals; otherwise it
 * saves the entry through the hotel service.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using Model;
using Common.Event;
using Model.UserService;
using Model.UserModels;
using Model.HotelService;
using Model.HotelModels;
using GalaSoft.MvvmLight.Command;
using Common;
using Model.SystemService;
using Common.Print;
using Reception.Views.Front;
using Common.Reception;
using Model.WWarehouseService;
using Model.ServiceConnect;

namespace Reception.ViewModel
{
    /// <summary>
    /// 房费计算
    /// </summary>
    public class RoomChargeVm : BaseViewModel
    {

        /// <summary>
        /// Lower bound exposed to the view through Minimum. It is 0 in every mode except discount,
        /// which sets it to double.MinValue.
        /// </summary>
        double _Minimum;

        AccountsOrder _accountsOrders;

        /// <summary>
        /// Mode flags. At most one stays true because each setter, when given true, sets the other
        /// four to false.
        /// </summary>
        bool _isFull;
        bool _isHalf;
        bool _isHour;
        bool _isDiscount;
        bool _isExtra;

        /// <summary>
        /// 最小值
        /// </summary>
        public double Minimum
        {
            get { return _Minimum; }
            set
            {
                _Minimum = value;
                this.RaisePropertyChanged("Minimum");
            }
        }

        /// <summary>
        /// 账单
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
                this.RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 全日租
        /// </summary>
        public bool IsFull
        {
            get { return _isFull; }
            set
            {
                _isFull = value;
                this.RaisePropertyChanged("IsFull");

                // Setting the others to false does not loop back, since each setter only acts on
                // the other flags when its own new value is true. Turning a mode off leaves
                // PayDeposit unchanged.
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
        /// 半日租
        /// </summary>
        public bool IsHalf
        {
            get { return _isHalf; }
            set 
            { 
                _isHalf = value;
                this.RaisePropertyChanged("IsHalf");
                if (IsHalf)
                {
                    // Half of the order price; for example, _price 288 gives a PayDeposit of 144.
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
        /// 钟点房
        /// </summary>
        public bool IsHour
        {
            get { return _isHour; }
            set 
            { 
                _isHour = value;
                this.RaisePropertyChanged("IsHour");

                if (IsHour)
                {
                    // Hourly mode starts from the full _price, the same as full-day mode; only the
                    // business type and room nights in OkClick differ.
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
        /// 折扣
        /// </summary>
        public bool IsDiscount
        {
            get { return _isDiscount; }
            set 
            { 
                _isDiscount = value;
                this.RaisePropertyChanged("IsDiscount");

                if (IsDiscount)
                {
                    AccountsOrders.PayDeposit = AccountsOrders._price;
                    IsFull = false;
                    IsHalf = false;
                    IsHour = false;
                    IsExtra = false;
                    // Together with OkClick skipping its zero check in discount mode, this is the
                    // only mode in which a zero or negative amount can reach the entry.
                    Minimum = double.MinValue;
                }
            }
        }

        /// <summary>
        /// 加床
        /// </summary>
        public bool IsExtra
        {
            get { return _isExtra; }
            set 
            { 
                _isExtra = value;
                this.RaisePropertyChanged("IsExtra");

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

        //新增
        ObservableCollection<Accounts> _addAccounts;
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
                this.RaisePropertyChanged("AddAccountsList");
            }
        }

        /// <summary>
        /// AccountsOrders must be set before IsFull. The IsFull setter writes _price into
        /// PayDeposit, so doing it first would fill a temporary AccountsOrder from the lazy getter
        /// instead of the caller's. Any PayDeposit already on the passed order is replaced by the
        /// full price.
        /// </summary>
        public RoomChargeVm(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist)
        {
            AddAccountsList = accountslist;
            AccountsOrders = accountsorder;
            IsFull = true;
        }

        /// <summary>
        /// 增加Pos缴费流水
        /// </summary>
        /// <returns></returns>
        public bool OkClick(string flag)
        {
            if (!IsDiscount)
            {
                // The bounds are exclusive, so anything strictly between -0.01 and 0.01 is
                // rejected, for example 0.004. A negative amount such as -5 still passes this
                // check.
                if (AccountsOrders.PayDeposit == null ||
                    (AccountsOrders.PayDeposit > -0.01m && AccountsOrders.PayDeposit < 0.01m))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "房费不能等于0" });
                    return false;
                }
            }

            // Rounds to two places before the amount is copied into either entry, so the saved,
            // listed and totalled amounts all match.
            AccountsOrders.PayDeposit = Math.Round(AccountsOrders.PayDeposit ?? 0m, 2);

            // The shift number is fetched even on the flag "1" path, where the entry is only
            // listed and not saved.
            string classno = HotelConnect.SearchHShiftNo();
            THAccounts newAccounts=new THAccounts
            {
                _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                _room_code = AccountsOrders._room_code,
                _room_no = AccountsOrders._room_no,
                _money = AccountsOrders.PayDeposit ?? 0,
                _class_no = classno,
                _archives_no=AccountsOrders._archives_no,
                _creater = User.GetUser()._user_id,
                _remark = AccountsOrders.Depositmemo,
                _num = 1,
            };
            string businessname = "";

            // Each branch sets the business type and detail text, and reads the settlement record
            // with that code only to get its display name for BusinessName. Full day counts 1.0
            // room night, and half day and hourly count 0.5; discount and extra bed leave
            // _room_night_no unset.
            if (IsFull)
            {
                newAccounts._business_type = Constants.YYXM_SR_FF_QRZ;
                newAccounts._business_detail = "收入-房费-全日租";
                newAccounts._room_night_no = 1.0f;
                var search_settlement = HotelConnect.SearchHSettlement(new THSettlement { _code = newAccounts._business_type }).FirstOrDefault();
                businessname = search_settlement._name;
            }
            else if (IsHalf)
            {
                newAccounts._business_type = Constants.YYXM_SR_FF_BRZ;
                newAccounts._business_detail = "收入-房费-半日租";
                newAccounts._room_night_no = 0.5f;
                var search_settlement = HotelConnect.SearchHSettlement(new THSettlement { _code = newAccounts._business_type }).FirstOrDefault();
                businessname = search_settlement._name;
            }
            else if (IsHour)
            {
                newAccounts._business_type = Constants.YYXM_SR_FF_ZD;
                newAccounts._business_detail = "收入-房费-钟点房";
                newAccounts._room_night_no = 0.5f;
                var search_settlement = HotelConnect.SearchHSettlement(new THSettlement { _code = newAccounts._business_type }).FirstOrDefault();
                businessname = search_settlement._name;
            }
            else if (IsDiscount)
            {
                // Discount needs the TSQX0032 authority. When it is missing, the method returns
                // false before either path runs, so nothing is listed or saved and PayDeposit
                // keeps its rounded value.
                if (!User.VerifyAuthority(Constants.TSQX0032))
                {
                    return false;
                }
                newAccounts._business_type = Constants.YYXM_SR_FF_FFZK;
                newAccounts._business_detail = "收入-房费-房租折扣";
                var search_settlement = HotelConnect.SearchHSettlement(new THSettlement { _code = newAccounts._business_type }).FirstOrDefault();
                businessname = search_settlement._name;
            }
            else if (IsExtra)
            {
                newAccounts._business_type = Constants.YYXM_SR_FF_JCF;
                newAccounts._business_detail = "收入-房费-加床费";
                var search_settlement = HotelConnect.SearchHSettlement(new THSettlement { _code = newAccounts._business_type }).FirstOrDefault();
                businessname = search_settlement._name;
            }

            // Flag "1" works on the caller's list without a server call. Null totals are first
            // treated as 0.
            if (flag.Equals("1"))
            {
                AccountsOrders.Zsk = AccountsOrders.Zsk == null ? 0 : AccountsOrders.Zsk;
                AccountsOrders.Zxf = AccountsOrders.Zxf == null ? 0 : AccountsOrders.Zxf;
                AccountsOrders.Zxf = AccountsOrders.Zxf + AccountsOrders.PayDeposit;
                // The balance is payments minus consumption minus Totalys. For example, with Zsk
                // 500, Zxf 100 before, PayDeposit 200 and Totalys 50, Zxf becomes 300 and Ye
                // becomes 150.
                AccountsOrders.Ye = Math.Round((AccountsOrders.Zsk ?? 0) - (AccountsOrders.Zxf ?? 0) - (AccountsOrders.Totalys ?? 0), 2);
                // Inserted at index 0, so the newest charge appears first. It is the only entry
                // that carries BusinessName.
                AddAccountsList.Insert(0, new Accounts
                {
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _money = AccountsOrders.PayDeposit,
                    _class_no = classno,
                    _remark = AccountsOrders.Depositmemo,
                    _creater = User.GetUser()._user_id,
                    _business_type = newAccounts._business_type,
                    _business_detail = newAccounts._business_detail,
                    _room_night_no = newAccounts._room_night_no,
                    BusinessName = businessname,
                    _room_code = AccountsOrders._room_code,
                    _archives_no=AccountsOrders._archives_no,
                    _num = 1
                });
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            else
            {
                // The direct save sends only this one THAccounts and does not touch
                // AddAccountsList or the running totals. IsVerifyPassword is set only on success.
                bool result1 = HotelConnect.SaveHAccounts(newAccounts);
                if (!result1)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存失败" });
                    return false;
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存成功" });
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
        }
    }
}
