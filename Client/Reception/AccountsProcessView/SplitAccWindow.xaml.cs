/*
 * Split dialog for a list of accounts over SplitAccVM. The split button and each edited amount
 * cell call into the view model. The view model closes the window by sending "CloseSplitAccWindow"
 * on the default Messenger.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 拆账窗口
    /// </summary>
    public partial class SplitAccWindow : RadWindow
    {
        /// <summary>The caller reads isSure from it after the dialog closes.</summary>
        public SplitAccVM _VM;

        public SplitAccWindow(ObservableCollection<Accounts> accountsList)
        {
            // No Owner is set here, unlike the other dialogs in this folder.
            InitializeComponent();
            _VM = new SplitAccVM(accountsList);
            DataContext = _VM;
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "CloseSplitAccWindow")
                    Close();
            });
            // Unregistering on close stops the messenger from calling this closed window.
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }

        private void BtnSplit_Click(object sender, RoutedEventArgs e)
        {
            _VM.SplitAccount();
        }

        private void SplitGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // CellEditEnding fires before the value is committed, so the amount is read from the
            // editing TextBox.
            var box = e.EditingElement as TextBox;
            decimal money;
            // Text that does not parse as a decimal, including an empty cell, is ignored; "12.5"
            // on the third row calls SplitMoneyAgain(2, 12.5m).
            if (box != null && decimal.TryParse(box.Text, out money))
                _VM.SplitMoneyAgain(e.Row.GetIndex(), money);
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
