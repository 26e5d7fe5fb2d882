using System;
using System.Windows;
using System.Windows.Input;
using CheckIn.ViewModel;
using Common;
using Common.Control;
using Model.UserModels;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 选择客源: picks a member, a contract unit or an agency; the choice is the view model's SelectCustomer.
    /// </summary>
    public partial class SelectKY : Window
    {
        /// <summary>Raised when the user confirms a customer.</summary>
        public event EventHandler SelectCustormerSelect;

        /// <summary>True once a customer was confirmed (false when the window was cancelled).</summary>
        public bool IsSelected { get; private set; }

        public SelectKY(GuestState guestState)
        {
            InitializeComponent();
            DataContext = new SelectKyViewMode(guestState);
        }

        private void KyDataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            (DataContext as SelectKyViewMode)?.GetMember(e.CurrentPageIndex, Constants.Pagesize);
        }

        private void GridCustomer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnOk_Click(sender, e);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SelectKyViewMode;
            if (vm == null || !vm.CanSave)
                return;
            IsSelected = true;
            SelectCustormerSelect?.Invoke(this, EventArgs.Empty);
            Close();
        }
    }
}
