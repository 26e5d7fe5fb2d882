/*
 * Hosts the advance-payment dialog for one BeforehandReceivablesViewModel. OK starts a wallet
 * payment when one is chosen; that payment later closes the window through the
 * "BeforehandReceivablesClose" message. Otherwise OK saves directly. The messenger registration is
 * dropped when the window closes.
 */
using System.Windows;
using CustomerManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;

namespace CustomerManagement.ChildWindow
{
    /// <summary>预收款: an advance payment from a company or intermediary (BeforehandReceivablesViewModel).</summary>
    public partial class BeforehandReceivablesWindow : Window
    {
        private readonly BeforehandReceivablesViewModel _vm;

        public BeforehandReceivablesWindow(UnitAccountModel unit)
        {
            InitializeComponent();
            _vm = new BeforehandReceivablesViewModel(unit);
            DataContext = _vm;
            // Wallet payments finish in the view model, which asks the window to close.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "BeforehandReceivablesClose")
                {
                    Close();
                }
            });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void Btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            // With _IsAli or _IsWXin set, DialogResult is not set here and the window stays open
            // until the message arrives.
            if (_vm._IsAli || _vm._IsWXin)
            {
                _vm.AliOrWxinButton_Click();
            }
            else if (_vm.Save())
            {
                // If Save returns false, the dialog stays open so the entry can be corrected.
                DialogResult = true;
            }
        }
    }
}
