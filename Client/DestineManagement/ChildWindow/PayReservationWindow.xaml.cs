/*
 * Deposit-taking dialog whose work lives in PayReservationVM. The window forwards the confirm
 * click to it and closes itself when the view model broadcasts a string on the default messenger.
 */
using System;
using System.Windows;
using DestineManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.UserModels;

namespace DestineManagement.ChildWindow
{
    /// <summary>Takes a booking's deposit (PayReservationVM); closes on the view model's "PayReservationClose".</summary>
    public partial class PayReservationWindow : Telerik.Windows.Controls.RadWindow
    {
        private readonly PayReservationVM _vm;

        public PayReservationWindow(DestineManagementBusModel model)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _vm = new PayReservationVM(model);
            this.DataContext = _vm;
            // Every string sent through the default messenger reaches this handler, but only
            // "PayReservationClose" acts. It unregisters first, so the closing window handles no
            // more messages.
            Messenger.Default.Register<String>(this, (msg) =>
            {
                if (msg == "PayReservationClose")
                {
                    Messenger.Default.Unregister(this);
                    this.Close();
                }
            });
            // Closing by cancel or the title bar also drops the registration, so a closed window
            // never reacts to a later broadcast.
            this.Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void Btn_Confirm_Click(object sender, RoutedEventArgs e)
        {
            _vm.AliOrWxinButton_Click();
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
