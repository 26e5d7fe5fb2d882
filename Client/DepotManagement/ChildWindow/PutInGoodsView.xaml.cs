/*
 * Hosts the stock-in window backed by a new PutInGoodsViewModel and closes it when the messenger
 * delivers "ClosePutInGoodsView". A text box inside PutInDataGrid drives a drop-down: the Popup
 * named popusBottom2 holds a RadGridView named SelectDataGrid, both found at run time by name in
 * the visual tree. Up and Down move that grid's selection, and Enter or a mouse release on a grid
 * passes the chosen item to the view model's SelectWoods. A numeric key filter admits only digits,
 * one decimal point, Backspace and Delete, and F1 or the help image opens help.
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
using Telerik.Windows.Controls.Navigation;

namespace DepotManagement.ChildWindow
{
    public partial class PutInGoodsView : RadWindow
    {
        /// <summary>
        /// Set by Up, Down and Enter in Tb_OnKeyDown; null when the selected item is not a WGoods
        /// or the drop-down grid is not found.
        /// </summary>
        private WGoods wGoods;

        #region 构造
        public PutInGoodsView()
        {
            this.InitializeComponent();
            var vm = new PutInGoodsViewModel();
            this.DataContext = vm;
            //监听父窗体关闭事件
            Messenger.Default.Register<string>(this, cmdSring =>
            {
                // Only this exact string closes the window; other string messages reaching this
                // recipient are ignored.
                if (cmdSring == "ClosePutInGoodsView")
                {
                    this.Close();
                }
            });
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Tests the live F1 state, so any key pressed while F1 is held opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                var helpPath = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point currentPoint = e.GetPosition(sender as UIElement);
            // Only the first, topmost hit is examined before Stop, so the help image opens help
            // only when nothing covers it at the click point.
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
            System.Windows.Forms.Help.ShowHelp(null, helpPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.1.2");
        }
        #endregion

        #region 事件
        private void PutInDataGrid_OnSelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
        }
        private void Tb_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                // The popup is looked up within the grid's visual tree, but only the direct visual
                // children of its Child are scanned for SelectDataGrid, unlike the recursive
                // search used for Enter.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                var popupChild = mypopup.Child;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(popupChild); i++)
                {
                    var child = VisualTreeHelper.GetChild(popupChild, i);
                    var name = child.GetValue(FrameworkElement.NameProperty) as string;
                    if (name == "SelectDataGrid")
                    {
                        var selectDataGrid = child as RadGridView;
                        if (e.Key == Key.Down)
                        {
                            // IndexOf returns -1 when nothing is selected, so Down then selects
                            // the first row; on the last row, for example index 2 of 3 items, 3 >=
                            // 3 and the selection stays.
                            var index = selectDataGrid.Items.IndexOf(selectDataGrid.SelectedItem);
                            if (index + 1 >= selectDataGrid.Items.Count) return;
                            selectDataGrid.SelectedItem = selectDataGrid.Items[index + 1];
                        }
                        else if (e.Key == Key.Up)
                        {
                            var index = selectDataGrid.Items.IndexOf(selectDataGrid.SelectedItem);
                            // Covers both the first row (0) and no selection (-1), leaving the
                            // selection unchanged.
                            if (index <= 0) return;
                            selectDataGrid.SelectedItem = selectDataGrid.Items[index - 1];
                        }
                        wGoods = new WGoods();
                        // Holds the newly selected row, or null when it is not a WGoods; the early
                        // returns above leave wGoods as it was.
                        wGoods = selectDataGrid.SelectedItem as WGoods;
                    }
                }
            }
            else if(e.Key == Key.Return)
            {
                var vm = this.DataContext as PutInGoodsViewModel;
                // The drop-down's current selection is read when Enter is pressed.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                // Each step is null-checked, so a missing popup, child or grid yields null instead
                // of throwing, and SelectWoods then receives null.
                var selectDataGrid = (mypopup == null || mypopup.Child == null) ? null : this.FindVisualChildByName<RadGridView>(mypopup.Child, "SelectDataGrid");
                wGoods = selectDataGrid == null ? null : selectDataGrid.SelectedItem as WGoods;
                vm.SelectWoods(wGoods);
            }
        }
        #endregion
        /// <summary>
        /// 按名字查找控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Searches depth-first: each child's name is checked before its descendants, so the
            // first match in tree order wins. If that element is not a T, the as-cast returns null
            // and the search stops there. The Enter handler starts from the popup's Child because
            // the popup's content is hosted outside the grid's visual tree.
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
            // Reached when nothing in the subtree carries the name, including a parent with no
            // visual children.
            return null;
        }

        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var grid = sender as RadGridView;
            // Senders other than a RadGridView are ignored.
            if (grid == null) return;

            // Releasing the button over a grid with no selection does nothing; otherwise the
            // current selection is passed as is, without a WGoods cast.
            if (grid.SelectedItem != null)
            {
                var viewModel = this.DataContext as PutInGoodsViewModel;
                viewModel.SelectWoods(grid.SelectedItem);
            }
        }

        private void Tb_OnLostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textbox = sender as TextBox;
            // Numpad keys are accepted regardless of modifiers; Back and Delete always match here,
            // so they never reach the second branch.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 
                || e.Key == Key.Decimal || 
                e.Key == Key.Back || 
                e.Key == Key.Delete)
            {
               
                // A second decimal point is blocked by checking the existing text; for example,
                // pressing the decimal key in "12.5" is handled and dropped.
                if (textbox.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9
                || (e.Key == Key.OemPeriod)
                || e.Key == Key.Back
                || e.Key == Key.Delete)
            {
                // With exactly Shift held, top-row digit keys produce symbols, so they are
                // blocked; other combinations, such as Ctrl with a digit, pass this test.
                if ((Keyboard.Modifiers != ModifierKeys.Shift))
                {
                    if (textbox.Text.Contains(".") && e.Key == Key.OemPeriod)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
                else
                {
                    e.Handled = true;
                }
             
            }
            else
            {
                // Every other key, including arrows, Tab and letters, is marked handled and never
                // reaches the text box.
                e.Handled = true;
            }
        }
    }
}
