/*
 * A view model for a reservation's deposit records. On construction, and again after each dialog
 * it opens closes, it reloads the records for the reservation's order number, selects the first
 * one and recomputes five per-type totals. Its commands use the selected record to open the credit
 * window, open the adjustment dialog or print a receipt, after checking that a record is selected
 * and its state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.CallService;
using Common.Command;
using Common.ViewModelBase;
using DestineManagement.ChildWindow;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.ServiceModel;
using Model.UserModels;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Input.Calendar.Primitives;
using Common.Event;

namespace DestineManagement.ViewModel
{
    /// <summary>
    /// Binds the deposit list, the selected record and the totals. Each setter raises
    /// PropertyChanged so bound controls refresh.
    /// </summary>
    public class DepositManagementVm : BaseViewModel
    {
        #region Fields
        private RelayCommand _CreditLimitCommand;
        private RelayCommand _RichCommand;
        private RelayCommand _PrintCommand;
        private DestineManagementBusModel _DestineModel;
        private ObservableCollection<Accounts> _depositAccountList;
        private Accounts _selectDepositAccountList;
        private decimal _CashDeposit;
        private decimal _BankDeposit;
        private decimal _PreAuDeposit;
        private decimal _AliDeposit;
        private decimal _WXinDeposit;
        #endregion
        public DepositManagementVm(DestineManagementBusModel model)
        {
           
            // The model must be set before the load, because DepositAccount queries by
            // DestineModel._Reserve._order_no.
            DestineModel = model;
           
            DepositAccount();
        }
        #region Commands
        public ICommand CreditLimitCommand
        {
            // The command is created on first access and then reused.
            get { return _CreditLimitCommand ?? (_CreditLimitCommand = new RelayCommand(param => this._CreditLimitCom())); }
        }
        private void _CreditLimitCom()
        {
            PayReservationWindow payRe = new PayReservationWindow(DestineModel);
            payRe.ShowDialog();
            // The dialog is modal, so this reload runs only after it closes and picks up any
            // deposit it added.
            DepositAccount();
        }

        public ICommand RichCommand
        {
            get { return _RichCommand ?? (_RichCommand = new RelayCommand(param => this._RichCom())); }
        }
        private void _RichCom()
        {
            // Returns with no message of its own when the authority check fails; anything shown to
            // the user then comes from VerifyAuthority.
            if (!User.VerifyAuthority(Common.Constants.TSQX0013))
            {
                return;
            }
            if (SelectDepositAccountList == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "无可冲调数据，请至少选择一项！"
                });
                return;
            }
            // Records of these two business types are refused for adjustment here, but Print still
            // accepts them and shows their transaction id.
            if (SelectDepositAccountList._business_type.Equals("YW-JS-DJ-WXinPay") || SelectDepositAccountList._business_type.Equals("YW-JS-DJ-AliPay"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "微信或支付宝暂不允许冲调！"
                });
                return;
            }
            // Null names are replaced with "正常" on load, so this compare has a value for every
            // loaded record. Both "取消" and "DEL" block adjustment.
            if (SelectDepositAccountList.AccattrName.Equals("取消") || SelectDepositAccountList.AccattrName.Equals("DEL"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "该数据不能冲调！"
                });
                return;
            }
            DepositRich depositRich = new DepositRich(SelectDepositAccountList);
            depositRich.ShowDialog();
            DepositAccount();
        }
        public ICommand PrintCommand
        {
            get { return _PrintCommand ?? (_PrintCommand = new RelayCommand(param => this._PrintCom())); }
        }
        private void _PrintCom()
        {
            #region 获取打印字段

            if (SelectDepositAccountList == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "无可打印数据，请至少选择一项！"
                });
                return;
            }
            // Only "DEL" blocks printing, so a record named "取消" can still be printed though it
            // cannot be adjusted.
            if (SelectDepositAccountList.AccattrName.Equals("DEL"))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "该数据不能打印！"
                });
                return;
            }
            #endregion
            Print();
        }
        #endregion
        /// <summary>
        /// Resets the totals first, so an empty query leaves every total at zero rather than the
        /// previous order's values.
        /// </summary>
        public void DepositAccount()
        {
            CashDeposit = 0;
            BankDeposit = 0;
            PreAuDeposit = 0;
            AliDeposit = 0;
            WXinDeposit = 0;
            // The clear matters only when the query returns nothing, because otherwise the list is
            // replaced below. Through the lazy getter it works even on the first call.
            DepositAccountList.Clear();  //押金信息
            var list = HotelConnect.QueryHAccounts(new THAccounts()
            {
                _no = DestineModel._Reserve._order_no
            });
            if (list.Any())
            {
                // Gives a record with no name a default, so the name checks in the commands and
                // the grid show a value.
                list.ToList().ForEach(x =>
                {
                    x.AccattrName = x.AccattrName ?? "正常";
                });
                DepositAccountList = list; //押金信息
                // Selects the first record so the commands have a target without a click.
                SelectDepositAccountList = DepositAccountList[0];
                // Each total adds _money.Value of the records whose _business_type matches its
                // code exactly. For example, two "YW-JS-DJ-AliPay" records of 100.00 and 50.50
                // make AliDeposit 150.50.
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-DJ-XJ").ToList().ForEach(x => { CashDeposit += x._money.Value; });
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-DJ-YHK").ToList().ForEach(x => { BankDeposit += x._money.Value; });
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-DJ-YSQ").ToList().ForEach(x => { PreAuDeposit += x._money.Value; });
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-DJ-AliPay").ToList().ForEach(x => { AliDeposit += x._money.Value; });
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-DJ-WXinPay").ToList().ForEach(x => { WXinDeposit += x._money.Value; });
                //冲调金额
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-TK-AliPay").ToList().ForEach(x => { AliDeposit -= x._money.Value; });
                // The codes subtracted here differ from the ones added above ("TK-AliPay" against
                // "DJ-AliPay", "TK-WeChatPay" against "DJ-WXinPay"). Continuing the example, a
                // 30.00 "YW-JS-TK-AliPay" record brings AliDeposit to 120.50.
                DepositAccountList.ToList().Where(p => p._business_type == "YW-JS-TK-WeChatPay").ToList().ForEach(x => { WXinDeposit -= x._money.Value; });
                // Math.Round on a decimal with no mode rounds halves to even, so 10.125 becomes
                // 10.12 and 10.135 becomes 10.14.
                CashDeposit = Math.Round(CashDeposit, 2);
                BankDeposit = Math.Round(BankDeposit, 2);
                PreAuDeposit = Math.Round(PreAuDeposit, 2);
                AliDeposit = Math.Round(AliDeposit, 2);
                WXinDeposit = Math.Round(WXinDeposit, 2);
            }
        }

        /// <summary>
        /// Assumes a non-null selection with a _id value. _PrintCom checks the selection before
        /// calling this.
        /// </summary>
        public void Print()
        {
            // The print data is fetched by order number, hotel code and the selected record's id,
            // so only that record's receipt is printed.
            RightCircumstancesPrintModelS rightCircumstances = HotelConnect.GetRightCircumstancesDataSource(DestineModel._Reserve._order_no, DestineModel._Reserve._hotelcode, SelectDepositAccountList._id.Value.ToString());
            if (SelectDepositAccountList._business_type == "YW-JS-DJ-AliPay" || SelectDepositAccountList._business_type == "YW-JS-DJ-WXinPay")
            {
                // The transaction id comes from _custom_acc_no and is made visible only for the
                // two codes tested here. Every other record has the field collapsed.
                rightCircumstances.TransactionId = SelectDepositAccountList._custom_acc_no;
                rightCircumstances.TransactionVisibility = Visibility.Visible;
            }
            else
            {
                rightCircumstances.TransactionVisibility = Visibility.Collapsed;
            }

            // Deposit is a string here. Its value is kept, then a space, then the text GetCnString
            // returns for the same value, so a "500" deposit prints as "500 " followed by that
            // text.
            rightCircumstances.Deposit = rightCircumstances.Deposit + " " + Common.MoneyToString.GetCnString(rightCircumstances.Deposit);
           
            CommonPrintNew.Print(rightCircumstances, new RightCircumstancesRenderer());
        }
        #region 属性
        public DestineManagementBusModel DestineModel
        {
            get
            {
                return _DestineModel;
            }
            set
            {
                _DestineModel = value;
                this.RaisePropertyChanged("DestineModel");
            }
        }
        
        public ObservableCollection<Accounts> DepositAccountList
        {
            get
            {
                // Creates an empty collection on first read, so Clear and bindings never see null
                // before the first load.
                return _depositAccountList = _depositAccountList ?? new ObservableCollection<Accounts>();
            }
            set
            {
                _depositAccountList = value;
                this.RaisePropertyChanged("DepositAccountList");
            }
        }
        /// <summary>
        /// DepositAccount sets this to the first loaded record, and the grid can change it. Every
        /// command reads it.
        /// </summary>
        public Accounts SelectDepositAccountList
        {
            get
            {
                return _selectDepositAccountList;
            }
            set
            {
                _selectDepositAccountList = value;
                this.RaisePropertyChanged("SelectDepositAccountList");
            }
        }
        /// <summary>
        /// The sum of the "YW-JS-DJ-XJ" records, rounded to two places.
        /// </summary>
        public decimal CashDeposit
        {
            get { return _CashDeposit; }
            set
            {
                _CashDeposit = value;
                this.RaisePropertyChanged("CashDeposit");
            }
        }
        /// <summary>
        /// The sum of the "YW-JS-DJ-YHK" records, rounded to two places.
        /// </summary>
        public decimal BankDeposit
        {
            get { return _BankDeposit; }
            set
            {
                _BankDeposit = value;
                this.RaisePropertyChanged("BankDeposit");
            }
        }
        /// <summary>
        /// The sum of the "YW-JS-DJ-YSQ" records, rounded to two places.
        /// </summary>
        public decimal PreAuDeposit
        {
            get { return _PreAuDeposit; }
            set
            {
                _PreAuDeposit = value;
                this.RaisePropertyChanged("PreAuDeposit");
            }
        }

        /// <summary>
        /// "YW-JS-DJ-AliPay" amounts minus "YW-JS-TK-AliPay" amounts, so it can be negative when
        /// more is returned than taken.
        /// </summary>
        public decimal AliDeposit
        {
            get { return _AliDeposit; }
            set
            {
                _AliDeposit = value;
                this.RaisePropertyChanged("AliDeposit");
            }
        }

        /// <summary>
        /// "YW-JS-DJ-WXinPay" amounts minus "YW-JS-TK-WeChatPay" amounts, rounded to two places.
        /// </summary>
        public decimal WXinDeposit
        {
            get { return _WXinDeposit; }
            set
            {
                _WXinDeposit = value;
                this.RaisePropertyChanged("WXinDeposit");
            }
        }
        #endregion
    }
}
