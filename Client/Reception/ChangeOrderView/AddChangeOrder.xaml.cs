/*
 * Dialog for a change-order entry over AddChangeOrderVm. Radio buttons set the change-order type
 * from their Tag and run the type command. The grid selection is copied into the view model, and
 * the window closes only when Save succeeds.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Model.HotelModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.ChangeOrderView
{
    /// <summary>
    /// 换单登记窗口
    /// </summary>
    public partial class AddChangeOrder : RadWindow
    {
        private AddChangeOrderVm _vm;

        public AddChangeOrder()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new AddChangeOrderVm();
            DataContext = _vm;
        }

        private void ChangeOrderType_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent applies XAML defaults, before _vm is
            // assigned.
            if (_vm == null)
                return;
            // Each radio button's Tag must be a numeric string; any other Tag makes the cast or
            // parse throw.
            _vm.ChangeOrderType = int.Parse((string)((RadioButton)sender).Tag);
            _vm.ChangeOrderTypeCommand.Execute(null);
        }

        private void AccountsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each change replaces the collection with a new one built from the whole current
            // selection.
            _vm.SelectAddAccountsList = new ObservableCollection<Accounts>(AccountsGrid.SelectedItems.Cast<Accounts>());
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.Save())
                Close();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
