/*
 * Batch guest edit window for one booking. BatchAlterGuestModel does the editing and card reading
 * and talks back to the window only through string messages on the default messenger. The window
 * registers for them on creation and drops them on close.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using GuestInformation.ViewModel;
using Model;
using Telerik.Windows.Controls;

namespace GuestInformation.View
{
    /// <summary>Edits the guests of one booking (all its rooms) together; a card read fills the selected row.</summary>
    public partial class BatchAlterGuestInfo
    {
        private readonly BatchAlterGuestModel _vm;

        public BatchAlterGuestInfo(string relaCode, RoomMaxStateModel roomState)
        {
            InitializeComponent();
            _vm = new BatchAlterGuestModel(relaCode, roomState);
            DataContext = _vm;
            Messenger.Default.Register<string>(this, OnMessage);
        }

        private void OnMessage(string message)
        {
            // Both actions go through Dispatcher.Invoke because the message may be sent from a
            // thread other than the UI thread.
            if (message == "CloseBatchAlterGuestInfo")
                Dispatcher.Invoke(new Action(Close));
            else if (message == "AutoChangeRow")
                Dispatcher.Invoke(new Action(() => GuestGridView.Items.Refresh()));
        }

        /// <summary>
        /// A sex choice in the grid is passed to the view model to apply to the selected guest.
        /// </summary>
        private void Sex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.ExecSelectedSex();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RadWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            // The view model's timer is stopped here, so it does not keep running after the window
            // is gone; then the messenger registration is dropped.
            _vm.StopTimerBeforeClosed();
            Messenger.Default.Unregister(this);
        }
    }
}
