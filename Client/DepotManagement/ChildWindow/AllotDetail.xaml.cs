/*
 * Hosts a dialog backed by an AllotDetailViewModel that closes on the message "CloseAllotDetail".
 * A text box's Up and Down keys move the selection in a grid named SelectDataGrid, which sits in a
 * popup named popusBottom2 inside PutInDataGrid. Enter, or releasing the mouse on that grid,
 * passes the selected goods to the view model's SelectWoods. Locating the popup and grid relies on
 * FindVisualChildByName, a recursive search of the visual tree by element name. F1 and the helpBtn
 * image open a help topic.
 */
using System;
using System.Windows.Input;
using System.Windows;
using DepotManagement.ViewModels;
using Telerik.Windows.Controls;
using Model;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;


namespace DepotManagement.ChildWindow
{
    public partial class AllotDetail : RadWindow
    {
        /// <summary>
        /// Holds the row reached with the arrow keys, but Enter overwrites it with a fresh read
        /// from the grid before use.
        /// </summary>
        WGoods wGoods = null;                
        public AllotDetail()
        {
            this.InitializeComponent();
            this.DataContext = new AllotDetailViewModel();
            // This window uses its own message text, so the "Close" message that shuts the add
            // dialogs leaves it open.
            Messenger.Default.Register<string>(this, (cmdString) =>
            {
                if (cmdString == "CloseAllotDetail")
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
            System.Windows.Forms.Help.ShowHelp(null, basePath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.1.4");
        }

        // 下移，定位
        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Here only the direct visual children of the popup's content are scanned for
            // SelectDataGrid. The Enter branch, by contrast, searches the whole subtree.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                var popus = this.FindVisualChildByName<Popup>(this.PutInDataGrid, "popusBottom2");
                var uie = popus.Child;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(uie); i++)
                {
                    var child = VisualTreeHelper.GetChild(uie, i);
                    var name = child.GetValue(FrameworkElement.NameProperty) as string;
                    if (name == "SelectDataGrid")
                    {
                        var viewDataGrid = child as RadGridView;

                        if (e.Key == Key.Down)
                        {
                            // With no selection, IndexOf returns -1, so Down selects Items[0].
                            // With five rows and index 4 selected, 4+1=5 is not less than 5, and
                            // the method returns.
                            int idx = viewDataGrid.Items.IndexOf(viewDataGrid.SelectedItem);
                            // On the last row Down leaves the selection unchanged.
                            if (idx + 1 >= viewDataGrid.Items.Count)
                            {
                                return;
                            }
                            viewDataGrid.SelectedItem = viewDataGrid.Items[idx + 1];
                        }
                        else if (e.Key == Key.Up)
                        {
                                int idx = viewDataGrid.Items.IndexOf(viewDataGrid.SelectedItem);
                                // Up does nothing with no selection (-1) or on the first row (0).
                                // From index 3 it selects index 2.
                                if (idx <= 0)
                                {
                                    return;
                                }
                                viewDataGrid.SelectedItem = viewDataGrid.Items[idx - 1];
                        }
                        
                        wGoods = new WGoods();
                        // The grid's selection is stored only if it is a WGoods; any other item
                        // type leaves null.
                        wGoods = viewDataGrid.SelectedItem as WGoods;
                    }
                }
            }
            else if (e.Key == Key.Return)
            {
                AllotDetailViewModel vm = this.DataContext as AllotDetailViewModel;
                // The drop-down's current selection is read when Enter is pressed.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                var selectDataGrid = (mypopup == null || mypopup.Child == null) ? null : this.FindVisualChildByName<RadGridView>(mypopup.Child, "SelectDataGrid");
                // This value is null if the popup or grid is missing or nothing is selected, and
                // that null is still passed to SelectWoods.
                wGoods = selectDataGrid == null ? null : selectDataGrid.SelectedItem as WGoods;
                vm.SelectWoods(wGoods);
            }
        }

        /// <summary>
        /// Performs a depth-first, pre-order walk of the visual tree below parent and returns the
        /// first descendant whose Name equals name. A match that is not a T ends the scan of that
        /// parent's remaining children and counts as not found. The method returns null when
        /// nothing matches or when parent has no visual children.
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
            // Unlike the Enter path, a mouse release only forwards a non-null selection.
            if (dg.SelectedItem != null)
            {
                var vm = this.DataContext as AllotDetailViewModel;
                vm.SelectWoods(dg.SelectedItem);
            }
        }
        #endregion

        private void tb_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void tb_PreviewKeyDown(object sender, TextChangedEventArgs e)
        {
        }
    }
}
