/*
 * Turns the booking held in the shared DestineManagementBusModel into an accepted online-agency
 * order. The accept button collects each ResserveRoomModel's _ReserveRoom and sends them with
 * _model._Reserve to UserConnect.AlneRiaOrderAuditing. It then shows the returned text and closes
 * only on success.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using Common.Event;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace DestineManagement.ChildWindow
{
    /// <summary>Accepts an online-agency booking: the booking and all its rooms go to the channel auditing operation as accepted.</summary>
    public partial class ConfirmQunarOrder : Telerik.Windows.Controls.RadWindow
    {
        private readonly DestineManagementBusModel _model;

        public ConfirmQunarOrder(DestineManagementBusModel model)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _model = model;
            this.DataContext = model;
        }

        private void Btn_Accept_Click(object sender, RoutedEventArgs e)
        {
            // Only the inner _ReserveRoom of each row model is sent, in list order; an empty room
            // list still goes through with no rooms.
            List<TUReserveRoom> roomLst = new List<TUReserveRoom>();
            foreach (ResserveRoomModel item in _model._ReserveRoomList)
            {
                roomLst.Add(item._ReserveRoom);
            }
            // No TUOrder list is sent, only the booking and its room rows. The reply string is
            // always shown, whatever it says.
            string result = UserConnect.AlneRiaOrderAuditing(new List<TUOrder>(), _model._Reserve, roomLst, "14", Orderstatus.接单);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
            // Any other reply keeps the window open, so the user can try again or close.
            if (result == "Success")
            {
                this.Close();
            }
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
