/*
 * Shows the stock-count window, with a new OverDeatilViewModel as its data context. It closes only
 * on the string "CloseOverDetail" from the MVVM Light messenger, and opens help on F1 or on a
 * click on the "helpBtn" image. A text box inside the PutInDataGrid grid drives a drop-down list:
 * Up and Down move the selection of the "SelectDataGrid" grid inside the "popusBottom2" popup, and
 * Enter passes that grid's selected goods to the view model's SelectWoods. A mouse release on a
 * grid also passes its selection to SelectWoods. Selecting cells in PutInDataGrid puts the grid
 * into edit mode.
 */
using DepotManagement.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace DepotManagement.ChildWindow
{
    /// <summary>
    ///库存盘点界面
    /// </summary>
    public partial class OverDetail : RadWindow
    {
        /// <summary>
        /// 库存商品表对象
        /// </summary>
        private Model.WGoods wGoods;

        /// <summary>
        /// 构造函数
        /// </summary>
        public OverDetail()
        {
            InitializeComponent();
            // The view model is created here and read back from DataContext by the key and mouse
            // handlers, which cast it to OverDeatilViewModel.
            this.DataContext = new OverDeatilViewModel();
             //关闭新增页面
            Messenger.Default.Register<string>(this, cmdString =>
            {
                // This window listens for its own message string, so a plain "Close" sent to
                // string recipients does not close it.
                if (cmdString == "CloseOverDetail")
                {
                    this.Close();
                }
            });
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
        }
        /// <summary>
        /// //F1.按F1打开帮助文件
        /// 
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown checks the live key state rather than e.Key, so F1 also counts
            // while another key's KeyDown is being handled.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                this.HelpAction();
            }
        }
        /// <summary>
        /// 点击帮助按钮后触发，调用帮助文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            VisualTreeHelper.HitTest(this, null,
                    new HitTestResultCallback(func =>
                    {
                        if (func.VisualHit is Image)
                        {
                            Image image = func.VisualHit as Image;
                            if (image.Name == "helpBtn")
                            {
                                this.HelpAction();
                            }
                        }
                        return HitTestResultBehavior.Stop;
                    }),
                    new PointHitTestParameters(p));
        }
        /// <summary>
        /// 执行帮助动作
        /// </summary>
        private void HelpAction()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the help file from the application base directory at the stock-count section's
            // topic.
            System.Windows.Forms.Help.ShowHelp(null, dir + "金天鹅帮助手册.chm",
                System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.1.1");
        }

        /// <summary>
        /// 绑定事件
        /// </summary>
        private void Tb_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down only move the drop-down selection; they do not send anything to the view
            // model.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                Popup popup = FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                UIElement element = popup.Child;
                // Only direct visual children of the popup's content are scanned for the grid, not
                // deeper descendants.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(element, i);
                    string name = child.GetValue(NameProperty) as string;
                    if (name == "SelectDataGrid")
                    {
                        RadGridView rad = child as RadGridView;
                        //判断是上建还是下键
                        if (e.Key == Key.Down)
                        {
                            // IndexOf gives -1 when nothing is selected, so Down then selects item
                            // 0. With 5 items and item 4 selected, 4 + 1 >= 5 returns without
                            // moving.
                            int index = rad.Items.IndexOf(rad.SelectedItem);
                            if (index + 1 >= rad.Items.Count)
                            {
                                return;
                            }
                            rad.SelectedItem = rad.Items[index + 1];
                        }
                        else if (e.Key == Key.Up)
                        {
                            int index = rad.Items.IndexOf(rad.SelectedItem);
                            // At the first item, or with no selection (-1), Up returns and the
                            // selection stays as it is.
                            if (index <= 0)
                            {
                                return;
                            }
                            rad.SelectedItem = rad.Items[index - 1];
                        }
                        wGoods = new Model.WGoods();
                        // Remembers the newly selected row as the current goods, or null if the
                        // row is not a WGoods.
                        wGoods = rad.SelectedItem as Model.WGoods;
                    }
                }
            }
            //按回车键
            if (e.Key == Key.Return)
            {
                // On Enter, the popup and grid are looked up again by recursive search, so the
                // result does not depend on an earlier arrow-key press.
                OverDeatilViewModel model = this.DataContext as OverDeatilViewModel;
                // The drop-down's current selection is read when Enter is pressed.
                var mypopup = this.FindVisualChildByName<Popup>(PutInDataGrid, "popusBottom2");
                var selectDataGrid = (mypopup == null || mypopup.Child == null) ? null : this.FindVisualChildByName<RadGridView>(mypopup.Child, "SelectDataGrid");
                // wGoods ends up null if the popup, its content or the grid is missing, or if the
                // selection is not a WGoods; that null is still passed to SelectWoods.
                wGoods = selectDataGrid == null ? null : selectDataGrid.SelectedItem as Model.WGoods;
                model.SelectWoods(wGoods);
            }
        }

        /// <summary>
        /// 查找后代控件名称
        /// </summary>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // Depth-first, pre-order search in visual child order: a node is checked before its
            // descendants, and the first name match wins.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(NameProperty) as string;
                if (controlName == name)
                {
                    // If the first element with the name is not a T, the cast gives null and the
                    // search returns null at once instead of looking further.
                    return child as T;
                }
                T result = FindVisualChildByName<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The handler works only when it is attached to a RadGridView; any other sender is
            // ignored.
            RadGridView rad = sender as RadGridView;
            if (rad == null)
            {
                return;
            }
            // With no selected row nothing is sent; otherwise the selection is passed as an
            // untyped object.
            if (rad.SelectedItem != null)
            {
                OverDeatilViewModel model = this.DataContext as OverDeatilViewModel;
                model.SelectWoods(rad.SelectedItem);
            }
        }
        /// <summary>
        /// 选择列明细条目，立即编辑状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PutInDataGrid_OnSelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
            // Changes that only remove cells are ignored, so clearing a selection does not start
            // editing.
            if (e.AddedCells.Count == 0)
            {
                return;
            }
            // Starts editing the grid's current cell right after it is selected, so typing goes
            // straight into the cell.
            PutInDataGrid.BeginEdit();
        }


        private void Tb_OnLostFocus(object sender, RoutedEventArgs e)
        {

        }
    }

}
