/*
 * Hosts a dialog whose data and logic live in an AddProductViewModel built from the passed goods
 * record. The dialog closes when the string "Close" arrives over the shared MVVM Light messenger.
 * Pressing F1, or left-clicking the image named helpBtn, opens a fixed topic of the help file in
 * the application's base directory.
 */
using System;
using DepotManagement.ViewModels;
using Model;
using Telerik.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;


namespace DepotManagement.ChildWindow
{
    public partial class AddProduct : RadWindow
    {
        public AddProduct(WGoods wc)
        {
            this.InitializeComponent();
            this.DataContext = new AddProductViewModel(wc);
            // The default messenger is process-wide and AddWareHouse listens for the same "Close"
            // string, so one such message closes every open window of either kind.
            Messenger.Default.Register<string>(this, (cmdSring) =>
            {
                if (cmdSring == "Close")
                {
                    this.Close();
                }
            });

            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.RadWindow_MouseLeftButtonDown);//获取鼠标左键单击事件
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
        }
        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // This tests whether F1 is currently held rather than which key raised the event, so
            // any key pressed while F1 is down also opens help.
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
                     // Stopping at the first result means only the topmost visual under the cursor
                     // is checked; if another element covers the help image, the click opens
                     // nothing.
                     return HitTestResultBehavior.Stop;//停止遍历
                 }),
                 new PointHitTestParameters(p));
        }
        private void HelpAction()
        {
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, basePath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.3.2");
        }
        private void RbtOk_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RbtClose_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
