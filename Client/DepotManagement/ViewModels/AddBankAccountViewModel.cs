/*
 * Backs the add and edit bank account dialog. It holds the account being edited and two flags,
 * cash account and bank account, that switch each other off. It also holds an amount and an error
 * tip shown on the page. SaveCommand validates the required fields and builds a new account record
 * and a unit account record sharing one code. It saves both through
 * WareHouseConnect.UpdateAndSaveHBankAccount and acts on the returned status string: "1" shows
 * success and closes the AddBankAccount window by message. "0" and "2" set ErrorTip.
 */
using System.ComponentModel;
using System.Windows;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.ViewModel;
using Telerik.Windows.Controls;
using Model.ServiceConnect;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// 增加银行账户
    /// </summary>
   class AddBankAccountViewModel:BaseViewModel
    {
        /// <summary>
        /// 银行账户对象
        /// </summary>
        private THBankAccount _thBankAccount;
        /// <summary>
        /// 现金类型
        /// </summary>
        private bool _accountMoneyType;

        /// <summary>
        /// 银行账户类型
        /// </summary>
        private bool _accountType = true;

        /// <summary>
        /// 金额
        /// </summary>
        private decimal _price;

        /// <summary>
        /// 错误提示信息
        /// </summary>
        private string _errorTip;

        public AddBankAccountViewModel(THBankAccount thb)
        {
            this.ThBankAccount = thb;
            // An account flagged as cash (1) switches the dialog to cash mode; the
            // AccountMoneyType setter then clears AccountType, which starts out true.
            if (ThBankAccount._is_cash_account==1&&ThBankAccount._is_cash_account!=null)
            {
                this.AccountMoneyType = true;
            }
        }
         /// <summary>
        /// 银行账户
        /// </summary>
        public THBankAccount ThBankAccount
        {
            get
            {
                if (_thBankAccount == null)
                {
                    // A null account, as from the add command, is replaced here by a fresh
                    // BankAccountClient.
                    _thBankAccount = new BankAccountClient();
                }
                return _thBankAccount;
            }
            set
            {
                _thBankAccount = value;
                this.RaisePropertyChanged("ThBankAccount");
            }
        }
        /// <summary>
        /// 银行编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 现金类型
        /// </summary>
        public bool AccountMoneyType
        {
            get
            {
                return _accountMoneyType;
            }
            set
            {
                _accountMoneyType = value;
                this.RaisePropertyChanged("AccountType");
                // Setting true clears AccountType. That setter sees false and stops, so the two
                // setters do not loop. Setting false leaves AccountType alone, so both flags can
                // be false.
                if (this.AccountMoneyType)
                {
                    this.AccountType = false;
                }
            }
        }

        /// <summary>
        /// 银行账户类型
        /// </summary>
        public bool AccountType
        {
            get
            {
                return _accountType;
            }
            set
            {
                _accountType = value;
                this.RaisePropertyChanged("AccountType");
                // Same rule as AccountMoneyType: choosing the bank type clears the cash flag, and
                // clearing it changes nothing else.
                if (this.AccountType)
                {
                    this.AccountMoneyType = false;
                }
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                this.RaisePropertyChanged("Price");
            }
        }

        /// <summary>
        /// //错误提示信息（与页面绑定的）
        /// </summary>
        public string ErrorTip
        {
            get { return _errorTip; }
            set
            {
                _errorTip = value;
                this.RaisePropertyChanged("ErrorTip");
            }
        }

        /// <summary>
        /// 报错
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[
            string columnName]
        {
            get
            {
                string result = null;
                // Validation messages for a column come from the account object's own
                // IDataErrorInfo indexer.
                result = ((IDataErrorInfo)ThBankAccount)[columnName];
                return result;
            }
        }

        /// <summary>
        /// 保存银行账户对象的command
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand SaveCommand => new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecSave, CanExec);

        /// <summary>
        /// 保存银行账户对象的方法
        /// </summary>
        private void ExecSave()
        {
            // The account name is always required; the bank and account number are required only
            // in bank-account mode.
            if (string.IsNullOrWhiteSpace(ThBankAccount._account_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "银行账户名不能为空！"
                });
                return;
            }
            if (this.AccountType&&string.IsNullOrWhiteSpace(ThBankAccount._bank))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "开户行不能为空！"
                });
                return;
            }
            if (this.AccountType && string.IsNullOrWhiteSpace(ThBankAccount._account_no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "银行账户账号不能为空！"
                });
                return;
            }
            // A new account takes a new serial number as its bank code and unit account code; an
            // edit keeps the account's own code.
            this.Code = ThBankAccount._id == null ? WareHouseConnect.GetSerialNo(Common.Constants.ZHH) : ThBankAccount._bank_code;
            // A new record is sent instead of the bound one. Its state is always 1, so saving also
            // marks the account active, and a null _id marks it as new.
            THBankAccount tha = new THBankAccount()
            {
                _id = ThBankAccount._id,
                _bank = ThBankAccount._bank,
                _account_no = ThBankAccount._account_no,
                _account_name = ThBankAccount._account_name,
                _remark = ThBankAccount._remark,
                _state = 1,
                _bank_code=Code
            };
            // The unit account carries the dialog's amount and uses the same code both as its own
            // code and as its supplier code.
            TWUnitAccount tws = new TWUnitAccount()
            {
                _code = this.Code,
                _price = this.Price,
                _supplier_code = Code,
                _business_type = "0"
            };
             //现金类型
            if (this.AccountMoneyType)
            {
                // Cash accounts are saved with a blank bank and account number whatever was typed
                // into them.
                tha._account_no = "";
                tha._bank = "";
                tha._is_cash_account = 1; 
            }
                //账户类型
            else if (this.AccountType)
            {
                // With both flags false, _is_cash_account is left as the new record's default.
                tha._is_cash_account = 0; 
            }

            // The service answers with a status string; only "1", "0" and "2" are handled, and any
            // other value leaves ErrorTip as it was.
            string msg = WareHouseConnect.UpdateAndSaveHBankAccount(tha, tws);
            if (msg == "1")
            {
                this.ErrorTip = "";
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = Common.Constants.SUCCESS
                });
                // The order is success message, then view notification, then close. The view is
                // notified while the window is still open.
                this.OnNotfityViewEvent(null);
                // The message is addressed to the AddBankAccount type, so only open AddBankAccount
                // windows get it. Other windows that listen for "Close" are not affected.
                Messenger.Default.Send<string, ChildWindow.AddBankAccount>("Close");
            
            }
            else if (msg == "0")
            {
                this.ErrorTip = "保存失败";
            }
            else if (msg == "2")
            {
                this.ErrorTip = "已存在";
            }
            
        }

        /// <summary>
        /// 确认时候可以进行保存还是修改
        /// </summary>
        /// <returns></returns>
        private bool CanExec()
        {
            // Always true, so the save button is never disabled; the checks happen inside
            // ExecSave.
            return true;
        }
  }
}
