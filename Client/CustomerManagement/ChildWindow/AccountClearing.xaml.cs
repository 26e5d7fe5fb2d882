using System;
using System.Linq;
using System.Windows;
using CustomerManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.HotelService;

namespace CustomerManagement.ChildWindow
{
    /// <summary>挂账结算: settles the receivables of a company or intermediary (AccountClearingVM) or of an OTA (OTAAccountClearingVm).</summary>
    public partial class AccountClearing : Window
    {
        private readonly Func<bool> _save;
        private readonly Func<bool> _saveAdd;
        private readonly Action<bool> _bookMode;

        public AccountClearing(UnitAccountModel unitAccount, THAccountBook accountBook, bool isOta = false)
        {
            InitializeComponent();
            // A book's entries are all settled together: the screen ticks every row when told "IsCheck".
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "IsCheck")
                {
                    Dispatcher.BeginInvoke((Action)(() => AccountGrid.Items.OfType<Bussiness.AClearingModel>().ToList().ForEach(x => x._IsChecked = true)));
                }
            });
            if (isOta)
            {
                var vm = new OTAAccountClearingVm(unitAccount, accountBook ?? new THAccountBook());
                _save = vm.Save;
                _saveAdd = vm.SaveAddAccount;
                _bookMode = book => { vm.InvoiceType = book ? 2 : 1; vm.InvoiceTypeCommand.Execute(null); };
                BookMode.IsChecked = !vm.AccountSetSource;
                DataContext = vm;
            }
            else
            {
                var vm = new AccountClearingVM(unitAccount, accountBook ?? new THAccountBook());
                _save = vm.Save;
                _saveAdd = vm.SaveAddAccount;
                _bookMode = book => { vm.InvoiceType = (int)(book ? Bussiness.InvoiceMode.AccountSet : Bussiness.InvoiceMode.Invoice); vm.InvoiceTypeCommand.Execute(null); };
                BookMode.IsChecked = !vm.AccountSetSource;
                DataContext = vm;
            }
            Closed += (s, e) => { Messenger.Default.Unregister(this); Messenger.Default.Unregister(DataContext); };
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_save())
            {
                DialogResult = true;
            }
        }

        /// <summary>结算账务 / 账簿账务: the screen's mode (open charges, or a book picked through 选择账簿), listed again.</summary>
        private void Mode_Click(object sender, RoutedEventArgs e)
        {
            _bookMode(BookMode.IsChecked == true);
        }

        /// <summary>保存收款: a saved receipt line stays on screen without its id, so the window closes once it is saved (as InvoicingWindow does).</summary>
        private void Btn_SaveAdd_Click(object sender, RoutedEventArgs e)
        {
            if (_saveAdd())
            {
                Close();
            }
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
