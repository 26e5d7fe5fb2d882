/*
 * Dialog for adding or editing a MemberPointExchangeModel. It uses
 * AddAndEditPointExchangeActivityVm as the DataContext, and is owned by the main window. OK closes
 * it only when the view model commits. F1, or a click on the image named helpBtn, opens the help
 * file at this dialog's topic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using MemberManagement.ViewModel;
using Model.Member;
using System.Windows.Forms;

namespace MemberManagement.ChildWindow
{
    public partial class AddAndEditPointExchangActivity : RadWindow
    {
        /// <summary>
        /// Created once in the constructor. It is the binding source and is also called by the OK
        /// handler.
        /// </summary>
        AddAndEditPointExchangeActivityVm _addVm;

        public AddAndEditPointExchangActivity(MemberPointExchangeModel memberPointExchangeModel)
        {
            InitializeComponent();
            this.Owner = System.Windows.Application.Current.MainWindow;
            _addVm = new AddAndEditPointExchangeActivityVm(memberPointExchangeModel);
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;
            DataContext = _addVm;
        }

        /// <summary>
        /// Reads F1's live state rather than e.Key, so any key pressed while F1 is held also opens
        /// help.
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
            // The callback returns Stop after the first result, so only the topmost visual under
            // the point is tested. p is taken relative to sender, which is this window, matching
            // the hit-test root.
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
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "散客与会员.html#13.4.4.1");
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A false result leaves the dialog open.
            if (_addVm.OkAddOrEdit())
            {
                this.Close();
            }
        }

        private void ButtonCanel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
