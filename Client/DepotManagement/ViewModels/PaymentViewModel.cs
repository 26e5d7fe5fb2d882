/*
 * Records a payment to a supplier from a chosen cash or bank account. The constructor loads
 * suppliers and accounts, puts a placeholder at the top of each list and selects it, so the window
 * opens with nothing real chosen. The amount is typed into WUnitAccount. ExecSave checks supplier,
 * amount and account in that order, then sends a fresh entry carrying only those values and
 * business type "3" to SaveUnitAccount. Success shows a message and closes the PaymentWindow child
 * window; a false answer becomes ErrorTip.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.WWarehouseService;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// Pays a supplier from a cash or bank account: one supplier account entry of business type "3" (payment).
    /// </summary>
    public class PaymentViewModel : BaseViewModel
    {
        private ObservableCollection<THBankAccount> _twBank = new ObservableCollection<THBankAccount>();
        private THBankAccount _selectTwBank = new THBankAccount();
        private ObservableCollection<TWSupplier> _supplierList = new ObservableCollection<TWSupplier>();
        private TWSupplier _selectedSupplier = new WSupplier();
        private TWUnitAccount _wUnitAccount = new TWUnitAccount();
        private string _errorTip;

        public PaymentViewModel()
        {
            ObservableCollection<TWSupplier> suppliers = WareHouseConnect.SearchWSupplier(new TWSupplier(), "0");
            // The placeholder supplier has no code, which is how ExecSave tells it apart from a
            // real supplier.
            suppliers.Insert(0, new TWSupplier { _supplier_title = "全部" });
            SupplierList = suppliers;
            SelectedSupplier = suppliers[0];

            ObservableCollection<THBankAccount> accounts = WareHouseConnect.SearchHBankAccount(new THBankAccount(), "1");
            // The account placeholder has no bank code, so leaving it selected fails the account
            // check.
            accounts.Insert(0, new THBankAccount { _account_name = "请选择" });
            TwBank = accounts;
            SelectTwBank = accounts[0];
        }

        public ObservableCollection<TWSupplier> SupplierList
        {
            get { return _supplierList; }
            set { _supplierList = value; RaisePropertyChanged("SupplierList"); }
        }

        public TWSupplier SelectedSupplier
        {
            get { return _selectedSupplier; }
            set { _selectedSupplier = value; RaisePropertyChanged("SelectedSupplier"); }
        }

        public ObservableCollection<THBankAccount> TwBank
        {
            get { return _twBank; }
            set { _twBank = value; RaisePropertyChanged("TwBank"); }
        }

        public THBankAccount SelectTwBank
        {
            get { return _selectTwBank ?? (_selectTwBank = new THBankAccount()); }
            set { _selectTwBank = value; RaisePropertyChanged("SelectTwBank"); }
        }

        public TWUnitAccount WUnitAccount
        {
            get { return _wUnitAccount ?? (_wUnitAccount = new TWUnitAccount()); }
            set { _wUnitAccount = value; RaisePropertyChanged("WUnitAccount"); }
        }

        public string ErrorTip
        {
            get { return _errorTip; }
            set { _errorTip = value; RaisePropertyChanged("ErrorTip"); }
        }

        public DelegateCommand SaveCommand
        {
            get { return new DelegateCommand(ExecSave); }
        }

        public ICommand CloseCommand
        {
            get { return new DelegateCommand(Close); }
        }

        private void ExecSave()
        {
            // Only a null code is refused here, which catches the placeholder.
            if (SelectedSupplier._supplier_code == null)
            {
                ErrorTip = "请选择供应商";
                return;
            }
            // Only a missing amount is refused; the value itself is passed on unchanged.
            if (!WUnitAccount._price.HasValue)
            {
                ErrorTip = "金额不能为空！";
                return;
            }
            if (string.IsNullOrEmpty(SelectTwBank._bank_code))
            {
                ErrorTip = "请选择银行账户";
                return;
            }
            // A new entry is built rather than sending WUnitAccount itself, so only the supplier
            // code, amount, account and type reach the server, whatever else is bound to it.
            bool saved = WareHouseConnect.SaveUnitAccount(new TWUnitAccount { _supplier_code = SelectedSupplier._supplier_code, _price = WUnitAccount._price, _bank_code = SelectTwBank._bank_code, _business_type = "3" });
            if (saved)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                // Close is shared with CloseCommand, so a successful save closes the window the
                // same way cancelling does.
                Close();
            }
            else
            {
                ErrorTip = "!保存失败";
            }
        }

        private void Close()
        {
            Messenger.Default.Send<string, ChildWindow.PaymentWindow>("Close");
        }
    }
}
