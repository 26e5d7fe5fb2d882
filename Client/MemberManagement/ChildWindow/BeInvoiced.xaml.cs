/*
 * Code-behind for the dialog that issues invoices against a member card consumption. The
 * constructor builds BeInvoicedVm from the passed TMemberCardConsume and makes it the DataContext.
 * The OK button saves invoice records and closes on success, while each row's delete button
 * removes one record after a permission check and then refreshes the view model. F1 or a click on
 * the helpBtn image opens the help topic.
 */
namespace MemberManagement.ChildWindow
{
    using System;

    using Common;
    using Common.Event;

    using MemberManagement.ViewModel;

    using Model.HotelService;
    using Model.MemberService;

    using Telerik.Windows.Controls;
    using System.Windows.Forms;
    using Keyboard = System.Windows.Input.Keyboard;
    using Key = System.Windows.Input.Key;

    /// <summary>
    /// 会员-开房收发票的界面
    /// </summary>
    public partial class BeInvoiced 
    {
        /// <summary>
        /// Set in the constructor; the handlers fall back to DataContext if it is ever null.
        /// </summary>
        private BeInvoicedVm _vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="memberCardConsume">参数：vm的TMemberCardConsume对象</param>
        public BeInvoiced(TMemberCardConsume memberCardConsume)
        {
            this.InitializeComponent();
            // The main application window becomes the owner, so this dialog stays in front of it.
            this.Owner = System.Windows.Application.Current.MainWindow;

            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += new System.Windows.Input.KeyEventHandler(this.Window_KeyDown);

            this._vm = new BeInvoicedVm(memberCardConsume);
            this.DataContext = this._vm;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Checks the live keyboard state, so any key press while F1 is held opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var mousePoint = e.GetPosition(sender as System.Windows.UIElement);

            System.Windows.Media.VisualTreeHelper.HitTest(
                this,
                null,
                func =>
                {
                    if (func.VisualHit is System.Windows.Controls.Image)
                    {
                        var img = func.VisualHit as System.Windows.Controls.Image;
                        if (img.Name == "helpBtn")
                        {
                            HelpAction();
                        }
                    }

                    // Only the topmost visual at the click point is checked.
                    return System.Windows.Media.HitTestResultBehavior.Stop;
                },
                new System.Windows.Media.PointHitTestParameters(mousePoint));
        }

        private void HelpAction()
        {
            var cur = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the help file from the application folder at the order page anchor.
            Help.ShowHelp(null, cur + "金天鹅帮助手册.chm", HelpNavigator.Topic, "订单.html#7.4.1.1");
        }
        /// <summary>
        /// 关闭按钮：关闭
        /// </summary>
        private void BtnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确认按钮：开票
        /// </summary>
        private void BtnOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this._vm == null)
            {
                this._vm = this.DataContext as BeInvoicedVm;
            }

            // The dialog stays open when saving fails, so the operator can retry.
            if (this._vm.SaveHInvoiceRecords())
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "开票成功" });

                this.Close();
            }
        }

        /// <summary>
        /// 删除按钮：删除操作
        /// </summary>
        private void BtnDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without permission TSQX0050 the click does nothing further.
            if (!User.VerifyAuthority(Constants.TSQX0050))
            {
                return;
            }

            if (this._vm == null)
            {
                this._vm = this.DataContext as BeInvoicedVm;
            }

            // The button's DataContext is taken as the invoice record of its row; any other
            // context makes the click a no-op.
            var radButton = sender as RadButton;
            var record = radButton.DataContext as THInvoiceRecords;
            if (record == null) return;

            if (this._vm.DeleteHInvoiceRecords(record))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "删除成功" });

                // Refresh is called only after a successful delete.
                this._vm.Refresh();
            }
        }
    }
}
