/*
 * Checks a number typed by the user, looks the voucher up on the server, and changes its state
 * from issued to collected. Each failure writes a reason into TbTip and stops. A broadcast message
 * goes out only after the update succeeds.
 */
using System.Linq;
using System.Windows;
using Common;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelService;
using Model.ServiceConnect;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 早餐券回收: marks an issued voucher, found by its number, as collected and tells the voucher list to reload.
    /// </summary>
    public partial class BreakfastRecycle : Window
    {
        public BreakfastRecycle()
        {
            InitializeComponent();
        }

        private void BtnRecycle_Click(object sender, RoutedEventArgs e)
        {
            // Leading and trailing spaces are trimmed, so input of only spaces counts as empty.
            var no = TbBreakfastNo.Text.Trim();
            if (string.IsNullOrEmpty(no))
            {
                TbTip.Text = "请输入早餐券号！";
                return;
            }
            // A null search result and an empty result are both treated as not found. When several
            // vouchers match, only the first is used.
            var voucher = UserConnect.SearchBreakfastVoucher(new TUBreakfastVoucher { _breakfastNo = no })?.FirstOrDefault();
            if (voucher == null)
            {
                TbTip.Text = "早餐券不存在！";
                return;
            }
            // Only a voucher in the FFANG state may become HSHOU; a voucher already collected is
            // refused here.
            if (voucher._state != Constants.FFANG)
            {
                TbTip.Text = "只有发放状态早餐券才能回收！";
                return;
            }
            voucher._state = Constants.HSHOU;
            // On failure the number stays in the box so the user can retry.
            if (!UserConnect.UpdateBreakfastVoucher(voucher))
            {
                TbTip.Text = "回收失败！";
                return;
            }
            TbTip.Text = "已回收：" + no;
            TbBreakfastNo.Clear();
            // The "刷新" notification goes through Messenger.Default to whichever listeners are
            // registered for it.
            Messenger.Default.Send(new NotificationMessage("刷新"));
        }
    }
}
