using System;
using System.Windows;
using CheckIn.ViewModel;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 选房: picks free rooms; ReturnSelect is raised on confirm, and SelectRoomViewModel.SelectRoomClientObc holds them.
    /// </summary>
    public partial class SelectRoom : Window
    {
        public event EventHandler ReturnSelect;

        public SelectRoom(SelectRoomPar par)
        {
            InitializeComponent();
            DataContext = new SelectRoomViewModel(par);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SelectRoomViewModel;
            if (vm == null || !vm.Confirm())
                return;
            ReturnSelect?.Invoke(this, EventArgs.Empty);
            Close();
        }
    }
}
