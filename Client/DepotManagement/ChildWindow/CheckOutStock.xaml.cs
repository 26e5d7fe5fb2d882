/*
 * Hosts a dialog backed by a CheckOutStockViewModel that closes on the message
 * "CloseCheckOutStock". A text box's Up and Down keys move the selection in a grid named
 * SelectDataGrid inside the popup popusBottom2 and remember that row in wGoods. Enter hands the
 * remembered row to the view model's SelectWoods, while a mouse release on the grid hands over its
 * current selection directly. F1 and the helpBtn image open a help topic. FindVisualChildByName
 * locates the popup by a recursive search of the visual tree.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using DepotManagement.ViewModels;
using Telerik.Windows.Controls;
using Model;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;
using System.Windows.Controls.Primitives;


namespace DepotManagement.ChildWindow
{
    public partial class CheckOutStock : RadWindow
    {
        /// <summary>
        /// Carries the chosen goods between keystrokes: the arrow keys set it, and Enter consumes
        /// and clears it.
        /// </summary>
        WGoods wGoods = null;                
        public CheckOutStock()
        {
            this.InitializeComponent();
            this.DataContext = new CheckOutStockViewModel();
            // The message text is specific to this window, so other dialogs' close messages do not
            // affect it.
            Messenger.Default.Register<string>(this, (cmdString) =>
            {
                if (cmdString == "CloseCheckOutStock")
                {
                    this.Close();
                }
            });

            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.RadWindow_MouseLeftButtonDown);//获取鼠标左键单击事件
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
        }
        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // Only the topmost visual at the click point is examined, since the callback returns
            // Stop after the first hit.
            VisualTreeHelper.HitTest(this, null,
                 new HitTestResultCallback(result =>
                 {
                     if (result.VisualHit is System.Windows.Controls.Image)
                     {
                         System.Windows.Controls.Image i = result.VisualHit as System.Windows.Controls.Image;
                         if (i.Name == "helpBtn")
                         {
                             HelpAction();
                         }
                     }
                     return HitTestResultBehavior.Stop;//停止遍历
                 }),
                 new PointHitTestParameters(p));
        }
        private void HelpAction()
        {
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, basePath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.1.3");
        }

        // 下移，定位
        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                var popus = this.FindVisualChildByName<Popup>(this.PutInDataGrid, "popusBottom2");
                var uie = popus.Child;
                // The loop checks only the immediate children of the popup's content, so
                // SelectDataGrid must be a direct child for the arrows to work.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(uie); i++)
                {
                    var child = VisualTreeHelper.GetChild(uie, i);
                    var name = child.GetValue(FrameworkElement.NameProperty) as string;
                    if (name == "SelectDataGrid")
                    {
                        var viewDataGrid = child as RadGridView;

                        if (e.Key == Key.Down)
                        {
                            // If nothing is selected, idx is -1 and Down picks row 0. On the last
                            // of three rows, idx 2 gives 3, which is not less than 3, so it
                            // returns without updating wGoods.
                            int idx = viewDataGrid.Items.IndexOf(viewDataGrid.SelectedItem);
                            if (idx + 1 >= viewDataGrid.Items.Count)
                            {
                                return;
                            }
                            viewDataGrid.SelectedItem = viewDataGrid.Items[idx + 1];
                        }
                        else if (e.Key == Key.Up)
                        {
                                // Up with idx 0 or -1 returns. From idx 1 it moves to idx 0.
                                int idx = viewDataGrid.Items.IndexOf(viewDataGrid.SelectedItem);
                                if (idx <= 0)
                                {
                                    return;
                                }
                                viewDataGrid.SelectedItem = viewDataGrid.Items[idx - 1];
                        }
                        
                        wGoods = new WGoods();
                        // The value is null when the selected item is not a WGoods.
                        wGoods = viewDataGrid.SelectedItem as WGoods;
                    }
                }
            }
            else if (e.Key == Key.Return)
            {
                var vm = this.DataContext as CheckOutStockViewModel;
                // Enter does nothing unless an arrow key has set wGoods since the last Enter.
                // Selecting only with the mouse does not count, because the mouse handler never
                // writes wGoods.
                if (wGoods == null)
                {
                    return;
                }
                vm.SelectWoods(wGoods);
                // Clearing wGoods stops a second Enter from resubmitting the same goods.
                wGoods = null;
            }
        }

        /// <summary>
        /// Performs a depth-first, pre-order search below parent for the first element whose Name
        /// equals name. A match that is not a T ends the scan at that level and counts as not
        /// found. The method returns null when nothing matches.
        /// </summary>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Note that in some cases FindName will suffice instead of walking the tree    
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                var frameworkElement = child.GetValue(FrameworkElement.NameProperty) as string;
                if (frameworkElement == name)
                {
                    return child as T;
                }
                var maybeTheChildOfTheChild = FindVisualChildByName<T>(child, name);
                if (maybeTheChildOfTheChild != null)
                {
                    return maybeTheChildOfTheChild;
                }
            }
            return null;
        }

        #region 下拉dg选中获取
        private void SelectDataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dg = sender as RadGridView;

            if (dg == null)
            {
                return;
            }

            // The mouse path reads the grid's selection directly and leaves wGoods untouched.
            if (dg.SelectedItem != null)
            {
                var vm = this.DataContext as CheckOutStockViewModel;
                vm.SelectWoods(dg.SelectedItem);
            }
        }
        #endregion

        private void tb_LostFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
