/*
 * Shows the stay's room and current price and takes a new price. On save it first updates the
 * order's price with the hand-price flag. Only if that succeeds does it write a change record,
 * refresh the room's state and close.
 */
using System;
using System.Windows;
using Common;
using Common.Event;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using TUOrder = Model.UserService.TUOrder;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 更改房价: gives the stay a hand price (is_handprice 1) and logs the change (YD-FJ) under the
    /// user who made or authorised it.
    /// </summary>
    public partial class ChangeRatesWindow : Window
    {
        private readonly RoomMaxStateModel _maxModel;
        private readonly HUser _user;

        public ChangeRatesWindow(RoomMaxStateModel maxModel, HUser user)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _maxModel = maxModel;
            _user = user;
            RoomText.Text = maxModel._room_no + "  " + maxModel._room_type_title + "  " + maxModel._standard_name;
            // Shown with two decimals, so 168 displays as "168.00". The box starts with the same
            // text, so saving without an edit still updates the order and writes a record.
            OldPriceText.Text = maxModel._price.ToString("0.00");
            NewPriceBox.Text = OldPriceText.Text;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            decimal price;
            // Parsed with the current culture. Zero is accepted, while negatives and text that
            // isn't a number are refused.
            if (!decimal.TryParse(NewPriceBox.Text, out price) || price < 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请输入正确的房价" });
                return;
            }
            string result = UserConnect.UpdateUOrder(new TUOrder() { _order_no = _maxModel._order_no, _price = price, _is_handprice = 1 });
            if (!Constants.SUCCESS.Equals(result))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "更改房价失败" });
                return;
            }
            // Room and price plan are the same on both sides because only the price changes. This
            // call's result is not checked, so the window closes whether or not the record is
            // saved.
            RoomConnect.SaveRAnomaly(new TRAnomaly()
            {
                _anomalytypecode = "YD-FJ",
                _roomcode = _maxModel._room_code,
                _oldroom = _maxModel._room_no,
                _newroom = _maxModel._room_no,
                _oldpriceplan = _maxModel._standard_name,
                _newpriceplan = _maxModel._standard_name,
                _oldprice = Convert.ToString(_maxModel._price),
                _newprice = Convert.ToString(price),
                _employee = _user._name,
                _createtime = DateTime.Now
            });
            MessageEx.RefreshRoomStateEx(_maxModel._room_code);
            Close();
        }
    }
}
