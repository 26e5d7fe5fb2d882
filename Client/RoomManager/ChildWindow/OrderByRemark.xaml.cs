/*
 * Loads the order by number once when opened and shows its remark. On save it sends the id, number
 * and edited remark back, closing on success.
 */
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model.ServiceConnect;
using Model.UserService;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 订单备注: shows the order's remark and saves it edited.
    /// </summary>
    public partial class OrderByRemark : Window
    {
        private readonly TUOrder _order;

        public OrderByRemark(string orderNo)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _order = UserConnect.SearchUOrder(new TUOrder() { _order_no = orderNo }).FirstOrDefault();
            // With no order found the box is empty, and saving is refused instead of being sent.
            RemarkBox.Text = _order == null ? string.Empty : _order._remark;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (_order == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未找到该订单" });
                return;
            }
            string result = UserConnect.UpdateUOrder(new TUOrder() { _id = _order._id, _order_no = _order._order_no, _remark = RemarkBox.Text });
            if (Constants.SUCCESS.Equals(result))
            {
                Close();
                return;
            }
            // On failure the service's own result text is shown as the message.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result });
        }
    }
}
