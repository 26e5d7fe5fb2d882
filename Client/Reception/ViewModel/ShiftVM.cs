/*
 * Prepares the handover screen for the current shift. The constructor asks the service for the
 * current shift number, loads that shift's summary and record, and formats four text lines: income
 * and settlement for the Acc figures and for the Cash figures. SaveHandle submits the shift report
 * with the handover mode read from system constants. On success it opens ShiftSumWindow for the
 * same shift number. All service calls are made directly and their results used at once.
 */
using System;
using System.Linq;
using System.Windows;
using Common.ControlFactory;
using Common.Event;
using Model.HotelService;
using Model.MianModels;
using Model.ServiceConnect;

namespace Reception.ViewModel
{
    public class ShiftVM : Common.ViewModelBase.BaseViewModel
    {
        private ShiftSummaryModel _shiftSummary;
        private THShift _shift;
        private string _acc_sr;
        private string _acc_js;
        private string _cash_js;
        private string _cash_sr;



        public ShiftVM()
        {
            THAccounts paramodel=new THAccounts();
            // The shift number is fetched again separately for the shift record below; the two
            // lookups are independent calls.
            paramodel._class_no =HotelConnect.SearchHShiftNo();
           ShiftSummary= HotelConnect.QueryHShiftSummary(paramodel);
            // A null summary only shows a message; construction goes on. The ShiftSummary getter
            // then returns an empty ShiftSummaryModel, so the text lines are built from its
            // defaults instead of throwing.
            if (ShiftSummary==null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该班次无数据" });
            }

           THShift paramodel1=new THShift();
            paramodel1._no = HotelConnect.SearchHShiftNo();
           Shift = HotelConnect.SearchHShiftObject(paramodel1);
            // For example, a QZ_SR_Sum of 500 with room 400, consumption 60 and member pay 40
            // gives "500元（其中房费400元，消费60元，会员充值40）".
            AccSr =   (ShiftSummary.QZ_SR_Sum+"元（其中房费"+ ShiftSummary.Acc_Room + "元，消费" + ShiftSummary.Acc_Consumption + "元，会员充值" + ShiftSummary.Acc_MemberPay+"）");
            AccJs =  (ShiftSummary.QZ_JS_Sum+"元（其中现金" + ShiftSummary.Acc_Cash + "元，银行卡" + ShiftSummary.Acc_Bank + "元，其他" + ShiftSummary.Acc_Other + "）");
            CashSr =  (ShiftSummary.SF_SR_Sum + "元（其中房费" + ShiftSummary.Cash_Room + "元，消费" + ShiftSummary.Cash_Consumption + "元，会员充值" + ShiftSummary.Cash_MemberPay + "）");
            CashJs =  (ShiftSummary.SF_JS_Sum + "元（其中现金" + ShiftSummary.Cash_Cash + "元，银行卡" + ShiftSummary.Cash_Bank + "元，其他" + ShiftSummary.Cash_Other + "）");

        }

       //确认交接班
        public bool SaveHandle()
        {
            THAccounts paramodel = new THAccounts();
            paramodel._class_no = Model.ServiceConnect.HotelConnect.SearchHShiftNo();
            // Uses the first matching constant's _first_value as the report mode. First throws if
            // the lookup for JBMS returns no rows.
            paramodel._model = HotelConnect.SearchHSysConstant(new THSysConstant { _code = Common.Constants.JBMS }).First()._first_value;
            var result= Model.ServiceConnect.HotelConnect.SaveHShiftReport(paramodel);
            // Success is checked against Common.Constants.SUCCESS. The summary window is given the
            // shift number used for the report, and true is returned only after ShowDialog
            // returns.
            if (result.Equals(Common.Constants.SUCCESS))
            {
                Reception.AccountsProcessView.ShiftSumWindow shiftsum=new AccountsProcessView.ShiftSumWindow(paramodel._class_no);
                shiftsum.ShowDialog();
                return true;
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败" });
                return false;
            }

        }

        public ShiftSummaryModel ShiftSummary
        {
            get
            {
                // Lazily created, so the constructor's text formatting still works when the
                // service returned no summary.
                if (_shiftSummary == null)
                {
                    _shiftSummary = new ShiftSummaryModel();
                }

                return _shiftSummary;
            }

            set
            {
                _shiftSummary = value;
                RaisePropertyChanged("ShiftSummary");
            }
        }

        public THShift Shift
        {
            get
            {
                if (_shift == null)
                {
                    _shift = new THShift();
                }

                return _shift;
            }

            set
            {
                _shift = value;
                RaisePropertyChanged("Shift");
            }
        }

        public string AccSr
        {
            get
            {
                return _acc_sr;
            }

            set
            {
                _acc_sr = value;
                RaisePropertyChanged("AccSr");
            }
        }

        public string AccJs
        {
            get
            {
                return _acc_js;
            }

            set
            {
                _acc_js = value;
                RaisePropertyChanged("AccJs");
            }
        }

        public string CashJs
        {
            get
            {
                return _cash_js;
            }

            set
            {
                _cash_js = value;
                RaisePropertyChanged("CashJs");
            }
        }

        public string CashSr
        {
            get
            {
                return _cash_sr;
            }

            set
            {
                _cash_sr = value;
                RaisePropertyChanged("CashSr");
            }
        }
    }
}
