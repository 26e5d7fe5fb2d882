/*
 * Code-behind for the operator maintenance view: a department tree, tabbed user grids and add,
 * edit, stop and delete buttons, all driving an OperatorRightsMaintenanceVM. Add and edit open a
 * modal LinkAddUserWindow and refresh the view model after it closes, because the dialog saves on
 * its own. Row buttons find their user through the button's DataContext, which is expected to be
 * an HUser. Tree selection triggers department queries, and the inline rename support finds a text
 * box inside the clicked tree item and shows it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Backstage.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Telerik.Windows.Controls;


namespace Backstage.ReceptionistBasicInfoSet
{
    /// <summary>
    /// OperatorRightsMaintenance.xaml 的交互逻辑
    /// </summary>
    public partial class OperatorRightsMaintenance : UserControl
    {
        private OperatorRightsMaintenanceVM _vm;
        
        public OperatorRightsMaintenance(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            _vm = new OperatorRightsMaintenanceVM(container, regionManager);
            DataContext = _vm;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // New users start in the view model's current department, with manual pricing allowed
            // (1) and a discount lower limit of 0; _isLink mirrors the view's IsLink mode as 1 or
            // 0.
            var hUser = new HUser {_dept_code = _vm._dept, _allow_manual_price = 1, _discount_lower_limit = 0f};
            if (_vm.IsLink)
            {
                hUser._isLink = 1;
            }
            else
            {
                hUser._isLink = 0;
            }
            var win = new LinkAddUserWindow(hUser);
            // ShowDialog blocks until the window closes, so Refresh runs after any save has
            // finished.
            win.ShowDialog();
            if (_vm != null) _vm.Refresh();
        }

        private void BtnStop_Click(object sender, RoutedEventArgs e)
        {
            // The handlers fall back to casting DataContext when _vm is null; if that also fails,
            // the view-model call is skipped.
            if (_vm == null)
                _vm = DataContext as OperatorRightsMaintenanceVM;
            var btn = sender as RadButton;
            if (btn == null) return;
            var selectedRow = btn.DataContext as HUser;
            // Rows whose button context is not an HUser are ignored.
            if (selectedRow == null) return;
            if (_vm != null) _vm.ExcuteStopCommand(selectedRow);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as OperatorRightsMaintenanceVM;
            var btn = sender as RadButton;
            if (btn == null) return;
            var selectedRow = btn.DataContext as HUser;
            if (selectedRow == null) return;
            // A missing _isLink is set to 0 (not linked) before editing, so the dialog always
            // receives a link flag.
            if (selectedRow._isLink==null)
            {
                
                selectedRow._isLink = 0;
            }
            var win = new LinkAddUserWindow(selectedRow);
            win.ShowDialog();
            if (_vm != null) _vm.Refresh();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as OperatorRightsMaintenanceVM;
            var btn = sender as RadButton;
            if (btn == null) return;
            var selectedRow = btn.DataContext as HUser;
            if (selectedRow == null) return;
            if (_vm != null) _vm.ExcuteDelCommand(selectedRow);

        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            if (_vm == null)
                _vm = DataContext as OperatorRightsMaintenanceVM;
            var selectGroup = TreeView.SelectedItem as HDepts;
            // Only HDepts nodes are handled. A node with IsVisibility false first calls
            // ChangedSelectedTreeView, and a node with IsAddFlag true skips the user query.
            if (selectGroup == null) return;
            if (selectGroup.IsVisibility==false)
            {
                _vm.ChangedSelectedTreeView();
            }
            if (selectGroup.IsAddFlag==false)
            {
                _vm.QueryUsersBySelectDept(selectGroup);
            } 
        }

        private void Tab1_SelectChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as OperatorRightsMaintenanceVM;
            int tb = TabControl1.SelectedIndex;
            // SelectedIndex is -1 when no tab is selected, and then no query runs.
            if (tb == -1) return;
            if (_vm != null) _vm.QueryTab1BySelectIndex(tb);
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Tab2_SelectChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers show 1-based positions: GetIndex 0 gives header 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// Depth-first search of the visual tree: each child's Name is checked before recursing
        /// into it, so the first match in tree order wins. It returns null when nothing matches,
        /// and also returns null at once when the first name match is not a T.
        /// </summary>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                T result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        #region 员工姓名修改

        private void tb_title_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox _obj = sender as TextBox;
            // Focuses the rename box only if it is already visible when it loads.
            if (_obj.IsVisible)
                _obj.Focus();

        }

        /// <summary>
        /// Walks up the visual parents until the type matches exactly, so subclasses do not match;
        /// returns null if no ancestor matches.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
                source = VisualTreeHelper.GetParent(source);

            return source;
        }

        private void btn_update_Click(object sender, RoutedEventArgs e)
        {
            // Finds the TreeViewItem that holds the clicked element, then reveals its tb_title box
            // and focuses it for editing.
            var treeViewItem =
                (VisualUpwardSearch<TreeViewItem>(e.OriginalSource as DependencyObject)) as TreeViewItem;
            var tb_title = FindVisualChildByName<TextBox>(treeViewItem, "tb_title");
            tb_title.Visibility = Visibility.Visible;
            tb_title.Focus();
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives the department tree keyboard focus once the view has loaded.
            TreeView.Focus();
        }
    }
}
