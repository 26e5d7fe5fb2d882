/*
 * Code-behind for a user control that keeps a select-all checkbox and a checked list view in step.
 */
using System.Windows;
using System.Windows.Controls;

namespace Backstage.Bussiness
{
    /// <summary>
    ///     AddUser.xaml 的交互逻辑
    /// </summary>
    public partial class AddUser : UserControl
    {
        public AddUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecking any single item clears the select-all box, so it no longer claims every item
        /// is selected.
        /// </summary>
        private void OnUncheckItem(object sender, RoutedEventArgs e)
        {
            selectAll.IsChecked = false;
        }

        private void OnSelectAllChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so the indeterminate state (null) is treated like
            // false and unselects the list.
            if (selectAll.IsChecked != null && (bool) selectAll.IsChecked)
                checkedListView.SelectAll();
            else
                checkedListView.UnselectAll();
        }
    }
}
