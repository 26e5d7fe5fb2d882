/*
 * Loads one shift record by its number and derives the totals shown on a shift summary, for the
 * acc_ group and the cash_ group of figures. The constructor first computes a total and a
 * deduction for each group. It then folds check into other, in that order. AccSum and CashSum
 * build their text from the record each time they are read, so they reflect the folded values.
 */
using System;
using Common.ControlFactory;
using Model.HotelService;
using Model.ServiceConnect;

namespace Reception.ViewModel
{
    public class ShiftSumVM : Common.ViewModelBase.BaseViewModel
    {


        private THShift _shift;
        private string _acc_sum;
        private string _cash_sum;

        public ShiftSumVM(string class_no)
        {
            THShift paramodel=new THShift();
            paramodel._no = class_no;
            // If the service returns null, the Shift getter supplies a new empty THShift, so all
            // the sums below come out as zero instead of throwing.
            Shift= HotelConnect.SearchHShiftObject(paramodel);
            // Total = room + shop + member top-up + third party, with missing nullable values
            // counted as zero. For example, room 300, shop 50, member pay 100 and third party 20
            // give 470. _acc_third_party is added without GetValueOrDefault.
            Shift._y_shift_total = Shift._acc_room_sum.GetValueOrDefault() + Shift._acc_shop_sum.GetValueOrDefault() + Shift._acc_member_pay.GetValueOrDefault() +
                                   Shift._acc_third_party;
            // The deduction sums member, gua, securities, other, check, free, wxinpay and alipay,
            // with each missing value counted as zero.
            Shift._y_shift_deduction = Shift._acc_member.GetValueOrDefault() + Shift._acc_gua_sum.GetValueOrDefault() + Shift._acc_securities.GetValueOrDefault() +
                                       Shift._acc_other.GetValueOrDefault() + Shift._acc_check.GetValueOrDefault() + Shift._acc_free.GetValueOrDefault() + Shift._acc_wxinpay.GetValueOrDefault() +
                                       Shift._acc_alipay.GetValueOrDefault();
            Shift._s_shift_total = Shift._cash_room_sum.GetValueOrDefault() + Shift._cash_shop_sum.GetValueOrDefault() + Shift._cash_member_pay.GetValueOrDefault() +
                                   Shift._cash_third_party;
            Shift._s_shift_deduction = Shift._cash_member.GetValueOrDefault() + Shift._cash_gua_sum.GetValueOrDefault() + Shift._cash_securities.GetValueOrDefault() +
                                       Shift._cash_other.GetValueOrDefault() + Shift._cash_check.GetValueOrDefault() + Shift._cash_free.GetValueOrDefault() + Shift._cash_wxinpay.GetValueOrDefault() +
                                       Shift._cash_alipay.GetValueOrDefault();

            // Check is folded into other only after the totals above are computed; doing it
            // earlier would count check twice in the deductions. For example, other 10 and check 5
            // make other 15. The settlement sums then include check through other.
            Shift._acc_other = Shift._acc_other.GetValueOrDefault() + Shift._acc_check.GetValueOrDefault();
            Shift._cash_other = Shift._cash_other.GetValueOrDefault() + Shift._cash_check.GetValueOrDefault();
        }

      

        public bool SaveHandle()
        {
      


            return true;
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
        /// <summary>
        /// 最终结算
        /// </summary>
        public string AccSum
        {
            get
            {
                decimal sum;
                decimal sr;
                // By the time this runs, _acc_other already includes check from the constructor,
                // so check is not added separately here. The sum is rounded to 2 decimals; CashSum below
                // is not rounded.
                sum=Math.Round((Shift._acc_cash_sum.GetValueOrDefault() + Shift._acc_bank_sum.GetValueOrDefault() + Shift._acc_member.GetValueOrDefault() +
                           Shift._acc_gua_sum.GetValueOrDefault()+Shift._acc_free.GetValueOrDefault()+
                           Shift._acc_securities.GetValueOrDefault()+ Shift._acc_other.GetValueOrDefault()+Shift._acc_alipay.GetValueOrDefault()+Shift._acc_wxinpay.GetValueOrDefault()),2);
                // Income is room plus shop only; member top-ups and third-party amounts are not
                // part of it.
                sr = Shift._acc_room_sum.GetValueOrDefault() + Shift._acc_shop_sum.GetValueOrDefault();
                _acc_sum = "结算：      " + sum + "(其中第三方消费应收:" + Shift._acc_third_party + ")            收入：   " + sr;
                return _acc_sum;

            }
            // The getter rebuilds the text on every read, so a value assigned here only lasts
            // until the next read.
            set
            {
                _acc_sum = value;
                RaisePropertyChanged("AccSum");
            }
        }

        public string CashSum
        {
            get
            {
                decimal sum;
                decimal sr;
                // Same composition as the AccSum settlement, applied to the cash_ fields,
                // including check folded into _cash_other by the constructor.
                sum =  (Shift._cash_cash_sum.GetValueOrDefault() + Shift._cash_bank_sum.GetValueOrDefault() + Shift._cash_member.GetValueOrDefault() +
                           Shift._cash_gua_sum.GetValueOrDefault() + Shift._cash_free.GetValueOrDefault() +
                           Shift._cash_securities.GetValueOrDefault() + Shift._cash_other.GetValueOrDefault() + Shift._cash_alipay.GetValueOrDefault() + Shift._cash_wxinpay.GetValueOrDefault());
                sr = Shift._cash_room_sum.GetValueOrDefault() + Shift._cash_shop_sum.GetValueOrDefault();
                _cash_sum = "结算：      " + sum + "(其中含第三方消费应收:" + Shift._cash_third_party + ")            收入：   " + sr;
                return _cash_sum;
            }
            set
            {
                _cash_sum = value;
                RaisePropertyChanged("CashSum");
            }
        }

    }
}
