/*
 * Backs a dialog that records a refund from a supplier as a unit-account entry. The constructor
 * loads the supplier list and the bank-account list. Each list gets a placeholder entry inserted
 * at index 0 and selected, so both pickers start on an entry that carries no code. Saving checks
 * supplier, amount and bank account in that order, stops at the first gap with a message in
 * ErrorTip, and then sends one TWUnitAccount to the warehouse service. On success, and on the
 * close command, a "Close" string is sent through the MVVM Light messenger to RefundWindow
 * recipients.
 */
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.WWarehouseService;
using Common.WWareHouseRefrence;
using Common.Event;
using Common;
using GalaSoft.MvvmLight.Messaging; 
using Model.ServiceConnect;
using Model.HotelService;

namespace DepotManagement.ViewModels
{
    public class RefundViewModel : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// Bank accounts for the picker; the getter creates an empty collection on first read so
        /// the view never binds to null.
        /// </summary>
        private ObservableCollection<THBankAccount> _twBank;
        private string _errorTip;
        /// <summary>
        /// Holds the amount the user types; only its _price is read when saving.
        /// </summary>
        private TWUnitAccount wunitaccount;
        private THBankAccount _selectTwBank;
        private ObservableCollection<TWSupplier> _SupplierList = new ObservableCollection<TWSupplier>();

        private TWSupplier _SelectedSupplier = new WSupplier();
        #endregion

        #region 构造函数

        public RefundViewModel()
        {
            GetWareHouse();
            GetAccount();
        }

        #endregion

        #region 方法

        private void GetWareHouse()
        {
            ObservableCollection<TWSupplier> rstlist = WareHouseConnect.SearchWSupplier(new TWSupplier(),"0");
            // The "全部" placeholder has no supplier code, so ExecSave rejects a save while it is
            // selected.
            rstlist.Insert(0, new TWSupplier { _supplier_title = "全部" });
            // Selected before SupplierList is assigned, so the picker's selection is already set
            // when the list arrives.
            SelectedSupplier = rstlist[0];
            SupplierList = rstlist;
        }

        #endregion

        #region 属性
        public ObservableCollection<THBankAccount> TwBank
        {
            get
            {
                if (_twBank == null)
                {
                    _twBank = new ObservableCollection<THBankAccount>();
                }
                return _twBank;
            }
            set
            {
                _twBank = value;
                this.RaisePropertyChanged("TwBank");
            }
        }


        public ObservableCollection<TWSupplier> SupplierList
        {
            get
            {
                return _SupplierList;
            }
            set
            {
                _SupplierList = value;
                this.RaisePropertyChanged("SupplierList");
            }
        }

        public TWSupplier SelectedSupplier
        {
            get
            {
                return _SelectedSupplier;
            }
            set
            {
                _SelectedSupplier = value;
                this.RaisePropertyChanged("SelectedSupplier");
            }
        }



        public string ErrorTip
        {
            get
            {
                return _errorTip;
            }
            set
            {
                _errorTip = value;
                this.RaisePropertyChanged("ErrorTip");
            }
        }

        public TWUnitAccount WUnitAccount
        {
            get
            {
                // Created lazily so a binding to the amount field has an object to write into from
                // the start.
                return wunitaccount ?? (wunitaccount = new TWUnitAccount());
            }
            set
            {
                wunitaccount = value;
                this.RaisePropertyChanged("WUnitAccount");
            }
        }

        #endregion

        #region 命令

        //保存
        public DelegateCommand SaveCommand
        {
            get
            {
                return new DelegateCommand(ExecSave, CanExecsave);
            }
        }

        private bool CanExecsave()
        {
            return true;
        }

        private void ExecSave()
        {

            // The supplier check runs first; only one message is shown at a time, and the first
            // failing rule wins.
            if (SelectedSupplier._supplier_code == null)
            {
                ErrorTip = "请选择供应商";
                return;
            }
            // Only a missing amount is rejected; zero and negative values pass this check.
            if (!WUnitAccount._price.HasValue)
            {
                ErrorTip = "金额不能为空！";
                return;
            }
            // SelectTwBank never returns null because its getter creates an empty account, so an
            // unset or placeholder account is caught here by its empty code.
            if (string.IsNullOrEmpty(SelectTwBank._bank_code))
            {
                ErrorTip = "请选择银行账户";
                return;
            }

            // Builds a new entry from the three checked values rather than saving WUnitAccount
            // itself, with the business type fixed at "5".
            bool saved = WareHouseConnect.SaveUnitAccount(new TWUnitAccount { _supplier_code = SelectedSupplier._supplier_code, _price = WUnitAccount._price, _bank_code = SelectTwBank._bank_code, _business_type = "5" });
            if (saved)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                // The second type argument limits delivery to recipients registered as
                // RefundWindow.
                Messenger.Default.Send<string,ChildWindow.RefundWindow>("Close");

            }
            else
            {
                // The dialog stays open on failure so the user can retry.
                ErrorTip = "!保存失败";
            }

        }

        public ICommand CloseCommand
        {
            get
            {
                // Built with no can-execute delegate, so the command is always enabled.
                return new DelegateCommand(close);
            }
        }

        public void close()
        {
            Messenger.Default.Send<string, ChildWindow.RefundWindow>("Close");
        }

        public void GetAccount()
        {
            ObservableCollection<THBankAccount> _List = WareHouseConnect.SearchHBankAccount(new THBankAccount(), "1");
            // The "请选择" placeholder is selected by default and has no bank code, so a save without
            // picking an account is stopped by ExecSave.
            _List.Insert(0, new THBankAccount { _account_name = "请选择" });
            SelectTwBank = _List[0];
            TwBank = _List;
        }

        public THBankAccount SelectTwBank
        {
            get
            {
                if (_selectTwBank == null)
                {
                    // Returning an empty account instead of null keeps ExecSave's code check from
                    // failing on a null selection.
                    _selectTwBank = new THBankAccount();
                }
                return _selectTwBank;
            }
            set
            {
                _selectTwBank = value;
                this.RaisePropertyChanged("SelectTwBank");
            }
        }
        #endregion




    }
}
