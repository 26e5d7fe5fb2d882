/*
 * Dialog for adding or editing a MemberRechargeRuleModel through AddAndEditRechargeActivityVm,
 * which is set as the DataContext. Unlike the point exchange dialog, it sets no Owner. OK closes
 * it only when OkAddOrEdit returns true, and Cancel closes it without calling that method. F1, or
 * a click whose topmost hit is the image named helpBtn, opens the help file at the recharge
 * activity topic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using MemberManagement.ViewModel;
using Model.Member;
using System.Windows.Forms;


namespace MemberManagement.ChildWindow
{
    public partial class AddAndEditRechargeActivity : RadWindow
    {
        AddAndEditRechargeActivityVm _Vm;

        public AddAndEditRechargeActivity(MemberRechargeRuleModel mRule)
        {
            InitializeComponent();
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;
            if (_Vm == null)
            {
                _Vm = new AddAndEditRechargeActivityVm(mRule);
            }
            DataContext = _Vm;
        }


        /// <summary>
        /// Tests whether F1 is currently down, not e.Key, so any keystroke while F1 is held
        /// triggers help.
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
            // Returning Stop ends the walk after the first hit, so a click on an element drawn
            // over helpBtn does not open help.
            VisualTreeHelper.HitTest(this, null, target =>
            {
                if (target.VisualHit is Image)
                {
                    Image img=target.VisualHit as Image;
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
            // BaseDirectory is joined to the file name directly, so the .chm must sit in the
            // application folder. The topic argument selects the page and anchor.
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "散客与会员.html#13.4.3.1");
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_Vm.OkAddOrEdit())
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
