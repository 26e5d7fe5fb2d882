/*
 * A dialog whose DataContext is a new LossOverDetailViewModel. Goods are picked from a drop-down
 * grid that sits in a popup inside PutInDataGrid's visual tree: arrow keys in the text box move
 * that grid's selection, and Enter or a mouse release passes the selection to the view model's
 * SelectWoods. A "CloseLossOverDetail" string sent through the default Messenger closes the
 * window. F1, or a click on the helpBtn image, opens the help topic.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Model;
using DepotManagement.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DepotManagement.ChildWindow
{
    public partial class LossOverDetail : RadWindow
    {
        /// <summary>
        /// Set by arrow-key navigation, but Return reassigns it from the popup's current selection
        /// before using it.
        /// </summary>
        private WGoods wGoods;
        #region 构造
        /// <summary>
        /// Loss and overage entry dialog; it uses the same goods drop-down handling as the entry
        /// dialog and closes on "CloseLossOverDetail".
        /// </summary>
        public LossOverDetail()
        {
            this.InitializeComponent();

            // Created once here; each handler casts DataContext back to this type.
            this.DataContext = new LossOverDetailViewModel();
            //监听父窗体关闭事件
            Messenger.Default.Register<string>(this, cmdString =>
            {
                // Any string sent through the default Messenger reaches this lambda; only an exact
                // match closes the window.
                if (cmdString == "CloseLossOverDetail")
                {
                    this.Close();
                }
            });
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // This reads the live key state rather than e.Key, so any KeyDown that arrives while
            // F1 is held also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                var helpPath = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point currentPoint = e.GetPosition(sender as UIElement);
            // Only the topmost visual under the pointer is examined; an element lying over helpBtn
            // keeps help from opening.
            VisualTreeHelper.HitTest(this, null, (HitTestResult result) =>
            {
                if (result.VisualHit is Image)
                {
                    var image = result.VisualHit as Image;
                    if (image.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(currentPoint));
        }

        private void HelpAction()
        {
            var helpPath = AppDomain.CurrentDomain.BaseDirectory;
            // The topic anchor is what distinguishes this dialog's help page from the other
            // dialogs' pages.
            System.Windows.Forms.Help.ShowHelp(null, helpPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.1.1");
        }
        #endregion

        #region 方法
        private void Tb_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                // The first popup found in the grid is used, so arrow keys act on the first row's
                // drop-down.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                var popupChild = mypopup.Child;
                // Only the immediate children of the popup's content are scanned, so
                // SelectDataGrid must be a direct child there; the Return branch searches
                // recursively instead.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(popupChild); i++)
                {
                    var child = VisualTreeHelper.GetChild(popupChild, i);
                    var name = child.GetValue(FrameworkElement.NameProperty) as string;
                    if (name == "SelectDataGrid")
                    {
                        var selectDataGrid = child as RadGridView;
                        if (e.Key == Key.Down)
                        {
                            // IndexOf gives -1 with no selection, so Down selects the first item;
                            // the ends of the list are left unchanged.
                            var index = selectDataGrid.Items.IndexOf(selectDataGrid.SelectedItem);
                            // With 5 items and the last one selected, index is 4 and 4 + 1 >= 5,
                            // so the method returns and the selection stays put.
                            if (index + 1 >= selectDataGrid.Items.Count) return;
                            selectDataGrid.SelectedItem = selectDataGrid.Items[index + 1];
                        }
                        else if (e.Key == Key.Up)
                        {
                            var index = selectDataGrid.Items.IndexOf(selectDataGrid.SelectedItem);
                            if (index <= 0) return;
                            selectDataGrid.SelectedItem = selectDataGrid.Items[index - 1];
                        }
                        wGoods = new WGoods();
                        // Stays null when the selected item is not a WGoods.
                        wGoods = selectDataGrid.SelectedItem as WGoods;
                    }
                }
            }
            else if (e.Key == Key.Return)
            {
                var vm = this.DataContext as LossOverDetailViewModel;
                // The drop-down's current selection is read when Enter is pressed; nothing is
                // passed to the view model when no WGoods is selected.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                // Each step yields null when its lookup fails, so a missing popup, missing content
                // or missing grid all end at the null check below.
                var selectDataGrid = (mypopup == null || mypopup.Child == null) ? null : this.FindVisualChildByName<RadGridView>(mypopup.Child, "SelectDataGrid");
                wGoods = selectDataGrid == null ? null : selectDataGrid.SelectedItem as WGoods;
                if (wGoods == null) return;
                vm.SelectWoods(wGoods);
            }
        }
        #endregion

        #region
        /// <summary>
        /// 按名字查找控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first search: each child is tested by name before its own subtree, and the
            // first name match is returned. A match of another type returns null at once, without
            // trying its siblings.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(FrameworkElement.NameProperty) as string;
                if (controlName == name)
                {
                    return child as T;
                }
                else
                {
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            // Reached when no descendant has the name, including when parent has no children.
            return null;
        }

        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as RadGridView;
            if (grid == null) return;

            if (grid.SelectedItem != null)
            {
                var viewModel = this.DataContext as LossOverDetailViewModel;
                // The selected item is passed as an object with no WGoods check, unlike the Return
                // path.
                viewModel.SelectWoods(grid.SelectedItem);
            }
        }
        #endregion

        /// <summary>
        /// Selecting any cell puts the grid straight into edit mode, so typing begins without a
        /// double-click; deselection events, which add no cells, are ignored.
        /// </summary>
        private void PutInDataGrid_OnSelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
            if (e.AddedCells.Count == 0) return;
            this.PutInDataGrid.BeginEdit();
        }
        private void Tb_OnLostFocus(object sender, RoutedEventArgs e)
        {

        }
    }
}
