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
    /// 迷你吧入账窗口
    /// </summary>
    public partial class MinibarsWindow : RadWindow
    {
        private PayCashVm _vm;
        private string flag;

        public MinibarsWindow(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, string flag = "")
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new PayCashVm(accountsorder, accountslist);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.OkClick())
            {
                Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
