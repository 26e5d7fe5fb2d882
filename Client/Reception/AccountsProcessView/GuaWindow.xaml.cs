using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common.CommonView;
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

        /// <summary>Picks the unit (单位) or agency (中介) the entry is charged to.</summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            var guestState = new GuestState { State = _vm.IsMedi ? 3 : 2, SelectionMode = SelectionMode.Single };
            guestState.StateList.Add(guestState.State);
            var selectCustomer = new SelectCustomer(guestState);
            selectCustomer.Owner = Application.Current.MainWindow;
            selectCustomer.ShowDialog();
            if (selectCustomer._Customer == null || !selectCustomer._Customer.Any())
                return;
            _vm.SelectCustomer = selectCustomer._Customer.First();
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
