using System.Collections.ObjectModel;
using System.Windows;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 挂账窗口
    /// </summary>
    public partial class GuaWindow : RadWindow
    {
        private GuaVM _vm;
        private string flag;

        /// <summary>"1" once the entry was saved; the caller then takes <see cref="accNo"/>.</summary>
        public string closeflag = "";

        /// <summary>The account the entry was charged to.</summary>
        public string accNo = "";

        /// <param name="type">1 for a non-resident guest, who has no room to pay for him</param>
        public GuaWindow(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist, string flag = "", int type = 0)
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new GuaVM(accountsorder, addHAccounts, accountlist);
            DataContext = _vm;
            if (type == 1)
                RbPaid.Visibility = Visibility.Collapsed;
        }

        private void Kind_Checked(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
                _vm.Changed();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHandle(flag))
            {
                closeflag = "1";
                accNo = _vm.AddHAccounts._custom_acc_no;
                Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
