/*
 * Shows a modal dialog for adding or editing one bank account, backed by an
 * AddBankAccountViewModel built from the account passed in. The window closes itself when a
 * "Close" string reaches it through the MVVM Light default messenger, which the view model sends
 * after a successful save. Pressing F1, or left-clicking an image named "helpBtn", goes through
 * HelpAction. HelpAction opens a fixed topic of a compiled help file in the application's base
 * directory.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DepotManagement.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.HotelService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DepotManagement.ChildWindow
{
    /// <summary>
    /// 增加银行账户
    /// </summary>
    public partial class AddBankAccount : RadWindow
    {
        public AddBankAccount(THBankAccount thb)
        {
            InitializeComponent();
            // A null account is allowed: the view model's ThBankAccount getter then creates a
            // fresh account object to edit.
            this.DataContext = new AddBankAccountViewModel(thb);
            //关闭新增页面
            Messenger.Default.Register<string>(this, cmdSring =>
            {
                // Only the exact string "Close" closes the window; any other string message
                // registered for this window is ignored.
                if (cmdSring == "Close")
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
            // The point is taken relative to the sender, which is this window, so it matches the
            // coordinates that HitTest uses on this window.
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
                        // Returning Stop ends the hit test after the first, topmost visual, so
                        // help opens only when the help image itself is on top under the pointer.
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
            // Passing a null parent control lets ShowHelp open the help viewer without an owner
            // window; the file is expected next to the executable.
            System.Windows.Forms.Help.ShowHelp(null, dir + "金天鹅帮助手册.chm",
                System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.3.4");
        }

        /// <summary>
        /// 保存银行账户按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {

        }
    }
}
