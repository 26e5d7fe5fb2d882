/*
 * Loads the current shift's handover figures into bindable properties for a shift-change screen,
 * and saves the handover. The constructor gets the current shift number from HotelConnect, then
 * fetches the shift summary, the shift object and the shift report for it. The parsed value of the
 * C_MS system constant decides which report fields fill the mode-specific amount properties.
 * SaveHandle and SaveHandleNew each save the report for the current shift number. On success, each
 * opens a summary window for that number as a modal dialog.
 */
using Common;
using Common.Event;
using Model.HotelService;
using Model.MianModels;
using Model.ServiceConnect;
using Reception.AccountsProcessView;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Reception.ViewModel
{
    public class ShiftNewVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// 1:现金模式、2:应收模式、3:实收模式
        /// </summary>
        public int handleMode;

        ShiftSummaryModel _shiftSummary;
        public ShiftSummaryModel ShiftSummary
        {
            get
            {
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

        THShift _shift;
        /// <summary>
        /// The getter creates an empty THShift on first read, so the constructor can assign
        /// _starttime and read report fields through this property without checking the getter's
        /// result.
        /// </summary>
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
        /// The four totals AccSr, AccJs, CashSr and CashJs come from ShiftSummary's QZ_ and SF_
        /// sums, rounded to two places. They are filled in every mode.
        /// </summary>
        decimal? _acc_sr = null;
        public decimal? AccSr
        {
            get { return _acc_sr; }
            set { _acc_sr = value; RaisePropertyChanged("AccSr"); }
        }

        decimal? _acc_js = null;
        public decimal? AccJs
        {
            get { return _acc_js; }
            set { _acc_js = value; RaisePropertyChanged("AccJs"); }
        }

        decimal? _cash_js = null;
        public decimal? CashJs
        {
            get { return _cash_js; }
            set { _cash_js = value; RaisePropertyChanged("CashJs"); }
        }

        decimal? _cash_sr = null;
        public decimal? CashSr
        {
            get { return _cash_sr; }
            set { _cash_sr = value; RaisePropertyChanged("CashSr"); }
        }

        /// <summary>
        /// The four hand-in amounts (cash, bank, Ali, WXin) are filled only when the mode is 1.
        /// </summary>
        decimal? _handin_cash = null;
        public decimal? HandinCash
        {
            get { return _handin_cash; }
            set { _handin_cash = value; RaisePropertyChanged("HandinCash"); }
        }

        decimal? _handin_bank = null;
        public decimal? HandinBank
        {
            get { return _handin_bank; }
            set { _handin_bank = value; RaisePropertyChanged("HandinBank"); }
        }

        decimal? _handin_ali = null;
        public decimal? HandinAli
        {
            get { return _handin_ali; }
            set { _handin_ali = value; RaisePropertyChanged("HandinAli"); }
        }

        decimal? _handin_wxin = null;
        public decimal? HandinWXin
        {
            get { return _handin_wxin; }
            set { _handin_wxin = value; RaisePropertyChanged("HandinWXin"); }
        }

        /// <summary>
        /// The on-shift, shift and next-shift cash and bank amounts are filled only in modes 2 and
        /// 3. Mode 2 uses the report's _y_ fields and mode 3 the matching _s_ fields.
        /// </summary>
        decimal? _onshift_cash = null;
        public decimal? OnshiftCash
        {
            get { return _onshift_cash; }
            set { _onshift_cash = value; RaisePropertyChanged("OnshiftCash"); }
        }

        decimal? _onshift_bank = null;
        public decimal? OnshiftBank
        {
            get { return _onshift_bank; }
            set { _onshift_bank = value; RaisePropertyChanged("OnshiftBank"); }
        }

        decimal? _shift_cash = null;
        public decimal? ShiftCash
        {
            get { return _shift_cash; }
            set { _shift_cash = value; RaisePropertyChanged("ShiftCash"); }
        }

        decimal? _shift_bank = null;
        public decimal? ShiftBank
        {
            get { return _shift_bank; }
            set { _shift_bank = value; RaisePropertyChanged("ShiftBank"); }
        }

        decimal? _nextshift_cash = null;
        public decimal? NextshiftCash
        {
            get { return _nextshift_cash; }
            set { _nextshift_cash = value; RaisePropertyChanged("NextshiftCash"); }
        }

        decimal? _nextshift_bank = null;
        public decimal? NextshiftBank
        {
            get { return _nextshift_bank; }
            set { _nextshift_bank = value; RaisePropertyChanged("NextshiftBank"); }
        }

        string _shift_model;
        public String ShiftModel
        {
            get { return _shift_model; }
            set { _shift_model = value; RaisePropertyChanged("ShiftModel"); }
        }

        DateTime? _shift_endTime = null;

        /// <summary>
        /// Shown end time. When the report has no _endtime, the constructor falls back to
        /// DateTime.Now.
        /// </summary>
        public DateTime? ShiftEndTime
        {
            get { return _shift_endTime; }
            set { _shift_endTime = value; RaisePropertyChanged("ShiftEndTime"); }
        }

        string _shifter;
        public string Shifter
        {
            get { return _shifter; }
            set { _shifter = value; RaisePropertyChanged("Shifter"); }
        }

        /// <summary>
        /// All loading happens here through direct HotelConnect calls, so creating the view model
        /// performs several service queries. Any exception from them, from First() or from
        /// int.Parse reaches the code that constructs it.
        /// </summary>
        public ShiftNewVM()
        {
            THAccounts param = new THAccounts();
            param._class_no = HotelConnect.SearchHShiftNo();
            // The summary is queried by _class_no set to the current shift number, and the same
            // param object is reused below for the report query.
            ShiftSummary = HotelConnect.QueryHShiftSummary(param);
            if (ShiftSummary == null)
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该班次无数据" });

            THShift params1 = new THShift();

            params1._no = HotelConnect.SearchHShiftNo();
            // first is used only for its start time, which is copied onto Shift after Shift has
            // been replaced by the report.
            THShift first = HotelConnect.SearchHShiftObject(params1);
            Shift = HotelConnect.SearchHShiftReport(param);

            // First() throws if the C_MS constant query returns nothing, and int.Parse throws if
            // its _first_value is not an integer.
            int mode = int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C_MS" }).First()._first_value);
            handleMode = mode;

            // This must come after Shift is assigned from the report; the other way round, the
            // report object would replace the copied start time.
            Shift._starttime = first._starttime;

            switch (mode)
            {
                case 1:
                    ShiftModel = "现金模式";
                    // Missing amounts count as 0. Math.Round on decimal rounds halves to even, so
                    // 12.345 is shown as 12.34 and 12.355 as 12.36.
                    HandinCash = Math.Round(Shift._handin_cash ?? 0, 2);
                    HandinBank = Math.Round(Shift._handin_bank ?? 0, 2);
                    HandinAli = Math.Round(Shift._handin_ali ?? 0, 2);
                    HandinWXin = Math.Round(Shift._handin_wxin ?? 0, 2);
                    break;
                case 2:
                    ShiftModel = "应收模式";
                    // Modes 2 and 3 fill the same six properties and differ only in whether the
                    // _y_ or the _s_ report fields are read.
                    OnshiftCash = Math.Round(Shift._y_onshift_cash ?? 0, 2);
                    OnshiftBank = Math.Round(Shift._y_onshift_bank ?? 0, 2);
                    ShiftCash = Math.Round(Shift._y_shift_cash ?? 0, 2);
                    ShiftBank = Math.Round(Shift._y_shift_bank ?? 0, 2);
                    NextshiftCash = Math.Round(Shift._y_nextshift_cash ?? 0, 2);
                    NextshiftBank = Math.Round(Shift._y_nextshift_bank ?? 0, 2);
                    break;
                case 3:
                    ShiftModel = "实收模式";
                    OnshiftCash = Math.Round(Shift._s_onshift_cash ?? 0, 2);
                    OnshiftBank = Math.Round(Shift._s_onshift_bank ?? 0, 2);
                    ShiftCash = Math.Round(Shift._s_shift_cash ?? 0, 2);
                    ShiftBank = Math.Round(Shift._s_shift_bank ?? 0, 2);
                    NextshiftCash = Math.Round(Shift._s_nextshift_cash ?? 0, 2);
                    NextshiftBank = Math.Round(Shift._s_nextshift_bank ?? 0, 2);
                    break;
            }

            // These totals are set after the switch, so they are filled regardless of the mode.
            AccSr = Math.Round(ShiftSummary.QZ_SR_Sum ?? 0, 2);
            AccJs = Math.Round(ShiftSummary.QZ_JS_Sum ?? 0, 2);
            CashSr = Math.Round(ShiftSummary.SF_SR_Sum ?? 0, 2);
            CashJs = Math.Round(ShiftSummary.SF_JS_Sum ?? 0, 2);
            ShiftEndTime = Shift._endtime;
            if (!ShiftEndTime.HasValue)
            {
                ShiftEndTime = DateTime.Now;
            }
            // When the report has no creator, the logged-in user's _name is shown as the shifter.
            Shifter = Shift._creator;
            if (Shifter == null)
            {
                Shifter = User.GetUser()._name;
            }
        }

        /// <summary>
        /// Saves the report for the current shift number, with the JBMS constant's first value as
        /// _model. On SUCCESS it opens ShiftSumWindow modally and returns true only after that
        /// window closes. On any other result it shows a failure message and returns false.
        /// </summary>
        public bool SaveHandle()
        {
            THAccounts param = new THAccounts();
            param._class_no = HotelConnect.SearchHShiftNo();
            param._model = HotelConnect.SearchHSysConstant(new THSysConstant { _code = Constants.JBMS }).First()._first_value;
            string str = HotelConnect.SaveHShiftReport(param);

            if (str.Equals(Constants.SUCCESS))
            {
                ShiftSumWindow win = new ShiftSumWindow(param._class_no);
                win.ShowDialog();
                return true;
            }

            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败" });
            return false;
        }

        public bool SaveHandleNew()
        {
            THAccounts param = new THAccounts();
            param._class_no = HotelConnect.SearchHShiftNo();
            param._model = HotelConnect.SearchHSysConstant(new THSysConstant { _code = Constants.JBMS }).First()._first_value;
            string str = HotelConnect.SaveHShiftReport(param);

            if (str.Equals(Constants.SUCCESS))
            {
                // Same save as SaveHandle, but the summary window is ShiftSumNewWindow, owned by
                // the application's main window so it stays above that window while open.
                ShiftSumNewWindow win = new ShiftSumNewWindow(param._class_no);
                win.Owner = Application.Current.MainWindow;
                win.ShowDialog();
                return true;
            }

            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败" });
            return false;
        }
    }
}
