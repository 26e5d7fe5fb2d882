/*
 * Receipt dialog for one settlement item. It shows the item's title and a proposed amount. On OK
 * it copies the remark and card number onto the RebateModel and builds a ReceivablesModel around a
 * new THUnitAccount line. It then broadcasts that model through the MVVM Light messenger with the
 * notification text "收款Model" and closes with a true result.
 */
using System;
using System.Windows;
using CustomerManagement.Bussiness;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.HotelService;

namespace CustomerManagement.ChildWindow
{
    /// <summary>
    /// 收款: the amount received for one settlement item; the line goes back to the settling screen as a
    /// "收款Model" notification.
    /// </summary>
    public partial class ReceiptWindow : Window
    {
        private readonly RebateModel _rebate;
        private readonly UnitAccountModel _unitAccount;

        public ReceiptWindow(RebateModel rebate, decimal mean, UnitAccountModel unitAccount)
        {
            InitializeComponent();
            _rebate = rebate;
            _unitAccount = unitAccount;
            TxtTitle.Text = rebate._RebateTitle;
            // The open difference is offered as the amount still to receive.
            TxtMoney.Text = (mean < 0 ? -mean : 0m).ToString("0.##");
        }

        private void Btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            decimal money;
            // Zero or unparsable input is refused, while negative amounts pass. The constructor's
            // proposal, for example a mean of -150.5 shown as "150.5", passes. A mean of 0 or more
            // shows "0", which must be changed before OK is accepted.
            if (!decimal.TryParse(TxtMoney.Text, out money) || money == 0)
            {
                MessageBox.Show("请输入正确的金额");
                return;
            }
            // The RebateModel passed in is changed in place, so the caller's object carries the
            // new remark and card number as well.
            _rebate.Remark = TxtRemark.Text;
            _rebate.RebateThirdCardID = TxtCardNo.Text;
            // _AccNo takes the medi code when _custom_type is 1 and the archive number otherwise.
            // With no unit account it stays null.
            var line = new ReceivablesModel
            {
                UnitAccount = new THUnitAccount
                {
                    _business_type = _rebate._RebateCode,
                    _business_detail = _rebate._RebateDetial,
                    _money = money,
                    _card_no = TxtCardNo.Text,
                    _remark = TxtRemark.Text,
                    _settle_time = DateTime.Now
                },
                _Rebate = _rebate,
                _Money = money,
                _AccNo = _unitAccount == null ? null : (_unitAccount._custom_type == 1 ? _unitAccount._medi_code : _unitAccount._archives_no),
                _CardNo = TxtCardNo.Text
            };
            Messenger.Default.Send(new NotificationMessage<ReceivablesModel>(line, "收款Model"));
            // The dialog closes only after Send has returned.
            DialogResult = true;
        }
    }
}
