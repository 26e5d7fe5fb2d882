/*
 * Code-behind for a modal dialog around an OutVm built from one order, which confirms through
 * OutVm.OkClick after a TSQX0010 permission check and records the outcome in isOk.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Reception.ViewModel;
using Common;
using Model.UserModels;
using Model.HotelModels;
using Model.UserService;
using Model.HotelService;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// OutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OutWindow : RadWindow
    {
        private OutVm _vm;

        /// <summary>
        /// Starts false and becomes true only when confirmation succeeds; closing or a refused
        /// permission leaves it false.
        /// </summary>
        public bool isOk = false;

        public OutWindow(AccountsOrder accountsorder)
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.Owner = Application.Current.MainWindow;

            this._vm = new OutVm(accountsorder);
            this.DataContext = this._vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if(!User.VerifyAuthority(Constants.TSQX0010))
            {
                return;
            }

            // The window closes only on success, so a failed OkClick keeps it open.
            if(this._vm.OkClick())
            {
                this.isOk = true;
                this.Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
