/*
 * Hosts a refund form whose logic lives in a RefundManageVm built from the order, its account list
 * and the flag, and copies that view model's results into public fields for the code that opened
 * the window. The window closes in one of two ways. A "Close" string sent through the MVVM Light
 * messenger copies resu and id from the view model and then closes it. A successful save closes it
 * only when the refund is in cash. F1, or a click on the image named helpBtn, opens the refund
 * topic of the help file in the application directory.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Reception.ViewModel;
using Common;
using GalaSoft.MvvmLight.Messaging;
using GrapeCity.ActiveReports.Util;
using Model.HotelModels;
using Model.HotelService;
using Common.Lib;
using Res = Common.Properties.Resources;
namespace Reception.AccountsProcessView
{
    public partial class RefundManageWindow : RadWindow
    {
        RefundManageVm _refundVm;
        public string _flag;
        /// <summary>
        /// Defaults to true and is overwritten only after SaveAccounts succeeds, together with
        /// IsAli, IsWx and money.
        /// </summary>
        public bool isCashRefund = true;
        public bool IsAli = false;
        public bool IsWx = false;
        public decimal? money = null;
        public string resu;
        public long? id = null;

        public RefundManageWindow(Model.UserModels.AccountsOrder accountsorder, System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.Accounts> accountlist, string flag)
        {
            InitializeComponent();
            _flag = flag;
            this.Owner = Application.Current.MainWindow as ContentControl;
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;//鼠标左键点击
            this.KeyDown += Window_KeyDown;

            _refundVm = new RefundManageVm(accountsorder, accountlist, flag);
            DataContext = _refundVm;
            // Reacts to every string message on the default messenger, whoever sent it. Only the
            // exact text "Close" copies the view model's result and id and then closes the window.
            Messenger.Default.Register<string>(this, cmdSring =>
            {
                if (cmdSring == "Close")
                {
                    resu = _refundVm.resu;
                    id = _refundVm.id;
                    this.Close();
                }
            });
        }
        /// <summary>
        /// KeyDown事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string helpPath = System.AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }
        /// <summary>
        /// MouseLeftButtonDown事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(sender as UIElement);
            // The callback returns Stop on its first result, so only the topmost visual under the
            // click is checked. Help opens only when that visual is an Image named helpBtn.
            VisualTreeHelper.HitTest(this, null, HTResult =>
            {
                if (HTResult.VisualHit is Image)
                {
                    Image showPic = HTResult.VisualHit as Image;
                    if (showPic.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(point));
        }

        private void HelpAction()
        {
            string helpPath = System.AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, helpPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.6");
        }
        //保存
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before saving so a second click cannot submit again while SaveAccounts
            // runs. It is re-enabled only when the save fails.
            BtnOk.IsEnabled = false;
            if (_refundVm.SaveAccounts())
            {
                isCashRefund = _refundVm.IsCash;
                IsAli = _refundVm.IsAli;
                IsWx = _refundVm.IsWXin;
                money = _refundVm.RefundMoney;
                // Only cash refunds close here. For other payment ways the window stays open with
                // the button still disabled, and the payment flags and amount are left in the
                // public fields.
                if (isCashRefund)
                {
                    this.Close();
                }
            }
            else
            {
                BtnOk.IsEnabled = true;
            }
        }
    }
}
