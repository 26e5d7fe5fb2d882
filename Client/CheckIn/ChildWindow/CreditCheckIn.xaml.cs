/*
 * The order and its main guest are looked up once, when the window opens. The labels show the room
 * details from the state model passed in. On confirmation the order, the current reservation and
 * the guest go to UserConnect.HandleCreditCheckIn. Success refreshes the room's state and closes
 * the window. Failure shows the server's text and leaves the window open.
 */
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model;
using Model.ServiceConnect;
using Model.UserService;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 信用住: makes the room's stay a credit stay on the credit platform, for its main guest.
    /// </summary>
    public partial class CreditCheckIn : Window
    {
        private readonly RoomMaxStateModel _maxModel;
        private readonly TUOrder _order;
        private readonly TUGuest _guest;

        public CreditCheckIn(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _maxModel = maxModel;
            // The order is found by the room's order number; only the first match is used.
            _order = UserConnect.SearchUOrder(new TUOrder() { _order_no = maxModel._order_no }).FirstOrDefault();
            // The guest is searched only when the order has an archive number, so _guest stays
            // null when either is missing.
            if (_order != null && !string.IsNullOrEmpty(_order._archives_no))
            {
                _guest = UserConnect.SearchUGuest(new TUGuest() { _archives_no = _order._archives_no }).FirstOrDefault();
            }
            // The labels come from maxModel, not from the fetched order.
            RoomText.Text = "房间：" + maxModel._room_no + "  " + maxModel._room_type_title;
            GuestText.Text = "客人：" + maxModel._name;
            StayText.Text = "入住：" + maxModel._check_in_time + "  预离：" + maxModel._due_check_out_time;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A missing order or guest is reported only when the user confirms, not at
            // construction.
            if (_order == null || _guest == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未找到该房间的订单或主客信息" });
                return;
            }
            // A null CurrentReserve is replaced by an empty TUReserve, so the call always gets a
            // reservation object.
            string result = UserConnect.HandleCreditCheckIn(_order, _maxModel.CurrentReserve ?? new TUReserve(), _guest);
            // Success comes back as "Success" or "Success:<platform remark>".
            if (result != null && result.Split(':')[0] == Constants.SUCCESS)
            {
                // The room's state is refreshed before the success message and Close.
                MessageEx.RefreshRoomStateEx(_maxModel._room_code);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "信用住入住成功" });
                Close();
                return;
            }
            // A null or empty result shows a generic failure message; any other text is shown as
            // returned. The window stays open for another try.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = string.IsNullOrEmpty(result) ? "信用住入住失败" : result });
        }
    }
}
