using System.Collections.Generic;
using System.Windows;
using CustomerManagement.ViewModel;

namespace CustomerManagement.ChildWindow
{
    /// <summary>挂账账簿: picks one account book of a company or intermediary (codes: code, name, kind title).</summary>
    public partial class AccountBook : Window
    {
        public AccountBook(List<string> codes)
        {
            InitializeComponent();
            DataContext = new AccountBookVM(codes);
        }

        private void Btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            var vm = (AccountBookVM)DataContext;
            vm.SelectedAccountBook = vm.Current;
            Close();
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
