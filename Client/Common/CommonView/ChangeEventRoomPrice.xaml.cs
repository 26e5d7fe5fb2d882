/*
 * Dialog for editing one room's price. The constructor passes the room state model and room number
 * to a ChangeEventRoomPriceVm, which becomes the DataContext, and makes the main window the owner.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Model.UserService;
using Common.CommonViewModel;
using Model;

namespace Common.CommonView
{
    public partial class ChangeEventRoomPrice : RadWindow
    {
        ChangeEventRoomPriceVm _vm;

        public ChangeEventRoomPrice(RoomMaxStateModel _maxmodel,string RoomNo)
        {
            InitializeComponent();
            _vm = new ChangeEventRoomPriceVm(_maxmodel, RoomNo);          
            this.DataContext = _vm;
            this.Owner = Application.Current.MainWindow;
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // The window stays open when Save returns false, so the user can correct the input and
            // try again.
            if (_vm.Save())
            {
                this.Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
