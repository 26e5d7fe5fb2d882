/*
 * Manages points-exchange promotions. Add opens the edit dialog with null for a new rule, and Edit
 * opens it with the clicked row's model. After the modal dialog closes, the list refreshes whether
 * or not anything was saved.
 */
using System.Windows;
using System.Windows.Controls;
using MemberManagement.ChildWindow;
using MemberManagement.ViewModel;
using Model.Member;

namespace MemberManagement.View
{
    /// <summary>
    /// 积分兑换活动管理
    /// </summary>
    public partial class MemberPointExchangeRule : UserControl
    {
        public MemberPointExchangeRule()
        {
            InitializeComponent();
            DataContext = new MemberPointExchangeRuleVm();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            ShowActivity(null);
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var row = ((FrameworkElement)sender).DataContext as MemberPointExchangeModel;
            if (row != null)
            {
                ShowActivity(row);
            }
        }

        private void ShowActivity(MemberPointExchangeModel model)
        {
            // ShowDialog blocks until the dialog closes, so Refresh always runs after any save.
            var window = new AddAndEditPointExchangActivity(model);
            window.ShowDialog();
            var vm = DataContext as MemberPointExchangeRuleVm;
            if (vm != null)
            {
                vm.Refresh();
            }
        }
    }
}
