/*
 * Reverses part or all of one deposit entry. The constructor shows the entry and its amount,
 * prefills the full amount and loads the remark choices for Constants.YWBZXX2. OK checks the
 * amount, copies the entry into a new THAccounts carrying the entered amount and the chosen
 * reason, sends it, and closes on Constants.SUCCESS.
 */
using System;
using System.Windows;
using Common;
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;

namespace DestineManagement.ChildWindow
{
    /// <summary>Adjusts (reverses) one booking deposit entry: amount and reason go to HotelConnect.RichHAccounts as a partial adjustment (flag "2").</summary>
    public partial class DepositRich : Telerik.Windows.Controls.RadWindow
    {
        private readonly Accounts _accounts;

        public DepositRich(Accounts accounts)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _accounts = accounts;
            // The label shows the business name and the current amount; the editable box starts at
            // the full amount, so accepting it as is reverses the whole entry.
            Tb_Deposit.Text = accounts.BusinessName + "  " + accounts._money;
            Tb_Money.Text = Convert.ToString(accounts._money);
            Cb_Remark.ItemsSource = HotelConnect.SearchHBusinessRemark(new THBusinessRemark { _busi_type = Constants.YWBZXX2 });
        }

        private void Btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            decimal money;
            // The amount must parse, be above zero and not exceed the entry's own amount. A null
            // entry amount counts as 0, so every amount is refused then. Example: on a 500
            // deposit, 600 or 0 is refused and 200 is accepted.
            if (!decimal.TryParse(Tb_Money.Text, out money) || money <= 0 || money > (_accounts._money ?? 0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入正确的冲调金额！" });
                return;
            }
            // A remark picked from the list gives its _content; text typed into the editable box
            // is used as it stands.
            string remark = Cb_Remark.SelectedItem is THBusinessRemark ? ((THBusinessRemark)Cb_Remark.SelectedItem)._content : Cb_Remark.Text;
            // The identifying fields are copied from the entry unchanged. Only _money, _class_no
            // (the current shift from the server), _creater (the logged-in user), _red, _flag and
            // _info differ from it.
            THAccounts taccounts = new THAccounts
            {
                _id = _accounts._id,
                _archives_no = _accounts._archives_no,
                _business_detail = _accounts._business_detail,
                _business_type = _accounts._business_type,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = User.GetUser()._user_id,
                _custom_acc_no = _accounts._custom_acc_no,
                _no = _accounts._no,
                _num = _accounts._num,
                _page = _accounts._page,
                _payment_method = _accounts._payment_method,
                _red = 1,
                _rela_code = _accounts._rela_code,
                _money = money,
                _remark = _accounts._remark,
                _room_no = _accounts._room_no,
                _serial_no = _accounts._serial_no,
                _voucher_no = _accounts._voucher_no,
                _flag = "2",
                _info = remark
            };
            // The reply is shown in any case; the window stays open on anything but
            // Constants.SUCCESS.
            string result = HotelConnect.RichHAccounts(taccounts, "2", remark);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
            if (result.Equals(Constants.SUCCESS))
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
