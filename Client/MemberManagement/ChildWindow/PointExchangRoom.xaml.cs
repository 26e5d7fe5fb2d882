/*
 * Window bound to a PointExchangRoomVM built from the MemberAndGuest passed in, and owned by the
 * main window. It has no OK or Cancel handler of its own. It closes when the string "Close"
 * arrives on the default messenger. F1, or a click whose topmost hit is the helpBtn image, opens
 * the help file at the member topic.
 */
using System.Windows;
using MemberManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using System;
using Telerik.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Controls;
using Model.UserModels;

namespace MemberManagement.ChildWindow
{
    public partial class PointExchangRoom : RadWindow
    {
        PointExchangRoomVM _pointExchRoomVm;

        public PointExchangRoom(MemberAndGuest memberAndGuest)
        {
            InitializeComponent();
            this.Owner = System.Windows.Application.Current.MainWindow;
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;
            _pointExchRoomVm = new PointExchangRoomVM(memberAndGuest);
            DataContext = _pointExchRoomVm;
            // Any string posted to Messenger.Default reaches this handler, but only "Close" acts
            // on it. This lets code with no reference to the window close it.
            Messenger.Default.Register<string>(this, (paraSring) =>
            {
                if (paraSring == "Close")
                {
                    this.Close();
                }
            });

        }

        /// <summary>
        /// Checks whether F1 is held, not which key raised the event.
        /// </summary>
        void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }


        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement); //获取鼠标在窗体上的坐标  
            // Only the topmost visual at the click point is examined, because the callback returns
            // Stop.
            VisualTreeHelper.HitTest(this, null, target =>
            {
                if (target.VisualHit is System.Windows.Controls.Image)
                {
                    Image img = target.VisualHit as System.Windows.Controls.Image;
                    if (img.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(p)); //要测试可见性的坐标区域
        }


        /// <summary>
        /// 帮助方法
        /// </summary>
        void HelpAction()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "会员.html#7.6.1.5");
        }
    }
}
