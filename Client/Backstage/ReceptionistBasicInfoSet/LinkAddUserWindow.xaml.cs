/*
 * Dialog for creating or editing an operator (HUser) through an AddUserVM bound as its data
 * context. OK copies a typed password into the user, asks the view model to save and closes on
 * success. A select-all checkbox drives the checked list view, and two radio handlers switch the
 * view model between single and linked mode before refreshing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Backstage.ViewModel;
using Model;
using Telerik.Windows.Controls;
namespace Backstage.ReceptionistBasicInfoSet
{
    /// <summary>
    /// LinkAddUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LinkAddUserWindow : RadWindow
    {
        public LinkAddUserWindow(HUser hUser)
        {
            InitializeComponent();

            // Owner is set only when a main window exists, so the dialog can still be built
            // without one.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                Owner = Application.Current.MainWindow;
            }
            _vm = new AddUserVM(hUser);
            DataContext = _vm;
            hUsers = hUser;
        }

        private HUser hUsers;
        private AddUserVM _vm;

        private void RbtOk_Click(object sender, RoutedEventArgs e)
        {
            // An empty password box leaves the existing _password untouched, so editing a user
            // without retyping keeps the old password.
            if (TbPassword.Password.Length > 0) _vm.HUser._password = TbPassword.Password;
            if (_vm.Save())
            {
                Close();
            }
        }

        private void RbtClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void OnUncheckItem(object sender, RoutedEventArgs e)
        {
            selectAll.IsChecked = false;
        }

        private void OnSelectAllChanged(object sender, RoutedEventArgs e)
        {
            if (selectAll.IsChecked != null && (bool)selectAll.IsChecked)
                checkedListView.SelectAll();
            else
                checkedListView.UnselectAll();
        }

        private void CheckButton_Checked(object sender, RoutedEventArgs e)
        {
            // Single mode sets IsLink false and IsSingle true; the other radio handler sets the
            // opposite pair.
            _vm.IsLink = false;
            _vm.IsSingle = true;
            _vm.Refresh();
            DataContext = _vm;
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            _vm.IsLink = true;
            _vm.IsSingle = false;
            _vm.Refresh();
            DataContext = _vm;


        }
    }
}
