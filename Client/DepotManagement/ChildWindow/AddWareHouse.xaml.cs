/*
 * Hosts a dialog backed by an AddWareHouseViewModel built from the passed warehouse record. The
 * dialog closes either from its close button or when the string "Close" comes over the MVVM Light
 * default messenger. F1, or a left click that lands first on the image named helpBtn, opens a help
 * topic in the help file beside the executable.
 */
using DepotManagement.ViewModels;
using System;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using Model.WWarehouseService;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows;


namespace DepotManagement.ChildWindow
{
    public partial class AddWareHouse : RadWindow
    {
        public AddWareHouse(TWWarehouse tw)
        {
            this.InitializeComponent();
            this.DataContext = new AddWareHouseViewModel(tw);
            // The lambda is registered with this window as recipient for every string message, but
            // only the exact text "Close" acts. AddProduct reacts to the same text, so a single
            // send closes both if open.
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
            // The check reads the live keyboard state for F1, not e.Key.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // The hit test starts at the click point relative to the sender. It inspects only the
            // first, topmost visual hit, because the callback always returns Stop.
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
            // This is the same help file as the other dialogs, opened at a different topic anchor.
            System.Windows.Forms.Help.ShowHelp(null, basePath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.3.1");
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // The close button closes the window directly, bypassing the view model and the
            // messenger.
            this.Close();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
