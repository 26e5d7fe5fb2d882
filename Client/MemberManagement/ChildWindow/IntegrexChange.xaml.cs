/*
 * Dialog for exchanging points for gifts, bound to an IntegrexChangeViewModel built from the given
 * member. The dropdown switches the list between gifts and vouchers. Selecting a row or editing
 * the quantity reruns IsValidOrError, which shows a warning and enables OkButton only when the
 * quantity is a positive integer and RemainPointErr accepts the point cost. OkButton parses the
 * quantity again, asks the view model to exchange, and reports the result. On success it sets
 * _isRef and closes. F1 or a click on the helpBtn image opens the help file at the exchange topic.
 */
using Common;
using Common.ShowWindow;
using MemberManagement.Properties;
using MemberManagement.ViewModel;
using Model.Member;
using Model.UserModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Common.Event;
using Application = System.Windows.Application;
using Key = System.Windows.Input.Key;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 积分换礼弹出框
    /// </summary>
    public partial class IntegrexChange
    {
        private IntegrexChangeViewModel _exchVm;
        /// <summary>
        /// This becomes true only after BeginExchange succeeds.
        /// </summary>
        public bool _isRef = false;


        public IntegrexChange(MemberAndGuest memAndGuest)
        {
            // The view model is built before InitializeComponent and assigned as the DataContext
            // after it.
            _exchVm = new IntegrexChangeViewModel(memAndGuest);
            InitializeComponent();
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;

            Owner = Application.Current.MainWindow;
            this.DataContext = _exchVm;
        }
         private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
         {
             // This checks the live keyboard state for F1 rather than e.Key.
             if (Keyboard.IsKeyDown(Key.F1))
            {
                     var path = AppDomain.CurrentDomain.BaseDirectory;
                     HelpAction();
            }
        }

           private void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var control = sender as System.Windows.UIElement;//当前控件
            var point = e.GetPosition(sender as System.Windows.IInputElement);//当前控件下的点击点
            // The callback returns Stop on the first result, so only the topmost visual under the
            // click is examined, and help opens only if that visual is the Image named helpBtn.
            VisualTreeHelper.HitTest(this, null, (HitTestResult func) =>
            {
                if (func.VisualHit is System.Windows.Controls.Image)
                {
                    var ctl = func.VisualHit as System.Windows.Controls.Image;
                    if (ctl.Name == "helpBtn")
                    {

                         HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(point));

        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        private void HelpAction()
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "会员.html#7.6.1.4");
        }

        /// <summary>
        /// 下拉变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var idx = SelectBox.SelectedIndex;
            // Index 0 loads gifts, and any other index, including -1 for no selection, loads
            // vouchers.
            if (idx == 0)
            {
                _exchVm.RefreshGift();

            }
            else
            {
                _exchVm.RefreshVoucher();
            }
        }

        private void ActiveDg_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsValidOrError();
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            var drv = activeDg.SelectedItem as MemberPointExchangeModel;
            // With no row selected the click does nothing.
            if (null == drv)
                return;
            int iScore;
            try
            {
                // A non-integer or out-of-range entry makes Convert.ToInt32 throw, which shows a
                // message and stops before any exchange.
                iScore = Convert.ToInt32(countBox.Text);
            }
            catch (Exception err)
            {

                 PopupWindowExtension.Show("请确认数量是否正确"+err.Message);
                return;
            }

            // Only the view model's boolean result decides whether this reports success or error.
            // OkButton is disabled before closing.
            if (_exchVm.BeginExchange(drv, iScore))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                OkButton.IsEnabled = false;
                _isRef = true;
                this.Close();
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
            }
        }

        /// <summary>
        /// Validates the selected item and quantity and enables OkButton only when the quantity is
        /// a positive integer and the remaining points cover the cost.
        /// </summary>
        private void IsValidOrError()
        {
            var drv = activeDg.SelectedItem as MemberPointExchangeModel;
            var grd = spTitle.DataContext as SendDetailModel;
            // With no row selected, the warning and OkButton are left as they were.
            if (null == drv)
                return;

            int iScore;
            try
            {
                iScore = Convert.ToInt32(countBox.Text);
                // Zero and negative counts are rejected here. Text that is not an integer throws
                // and is handled by the catch below.
                if (iScore <= 0)
                {
                    warnTb.Content = "数量必须大于0";
                    warnTb.Visibility = Visibility.Visible;
                    OkButton.IsEnabled = false;
                    return;
                }
            }
            catch (Exception)
            {
                warnTb.Content = "请输入整数数量";
                warnTb.Visibility = Visibility.Visible;
                OkButton.IsEnabled = false;
                return;
            }

            warnTb.Content = "";
            warnTb.Visibility = Visibility.Hidden;
            // Because ?? binds looser than *, a cost of 50 points with a count of 3 gives 150,
            // while a null _need_point gives null and then 0.
            var iPoint = drv.TMPointExchangeRule._need_point * iScore ?? 0;
           
            // A false result from RemainPointErr is treated as not enough points.
            if (!_exchVm.RemainPointErr(iPoint))
            {
                warnTb.Content = "剩余积分不足";
                warnTb.Visibility = Visibility.Visible;
                OkButton.IsEnabled = false;

                return;
            }
            // OkButton is enabled only when every check above has passed.
            OkButton.IsEnabled = true;
        }

        private void ButtonCanel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void countBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsValidOrError();
        } 
    }
}
