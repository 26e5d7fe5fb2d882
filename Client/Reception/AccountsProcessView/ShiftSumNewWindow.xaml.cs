/*
 * Shows a shift handover report for one shift number and lets the user export it or open help. The
 * constructor picks three report flags from a system constant, stores the shift number in
 * query_shift, hooks crp_OnLoadData and asks CommReport to display ShiftReport.rdlx, which then
 * pulls its data sets through that handler. DataSet1 loads the shift record into Shift and derives
 * its totals, DataSet2 builds one payment row per account creator, and DataSet3 formats two
 * summary strings from Shift. DataSet3 reads the Shift that DataSet1 stored, so its figures are
 * only meaningful once DataSet1 has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Reports;
using Model;

namespace Reception.AccountsProcessView
{
    public partial class ShiftSumNewWindow : RadWindow
    {

      Model.HotelService.THShift _shift;
      /// <summary>
      /// Never returns null: before load_data assigns a fetched record, the getter creates and
      /// keeps an empty THShift, so readers such as GetDateData3 see default values instead of
      /// failing.
      /// </summary>
      public Model.HotelService.THShift Shift
      {
        get
        {
           if(_shift == null){
            _shift = new Model.HotelService.THShift();
            }
          return _shift;
        }
        set
        {
          _shift = value;
        }
      }
      /// <summary>
      /// One row of DataSet2: the display name of one account creator and that creator's net cash,
      /// bank card, Alipay and WeChat takings for the shift.
      /// </summary>
      public class ReceptionMoney
      {
        public string Name { get; set; }
        public decimal CashMoney { get; set; }
        public decimal BankMoney { get; set; }
        public decimal AliMoney { get; set; }
        public decimal WeixinMoney { get; set; }
      }

      /// <summary>
      /// Single row of DataSet3 holding two preformatted summary lines, one built from the _acc_
      /// fields and one from the _cash_ fields of Shift.
      /// </summary>
      public class SumMoney
      {
        public string AccSum { get; set; }
        public string CashSum { get; set; }
      }


      CommReport crp = new CommReport();
        /// <summary>
        /// Search criteria for the shift; only _no is set, and the same value is reused as the
        /// class number when SetQtsk queries accounts.
        /// </summary>
        Model.HotelService.THShift query_shift = new Model.HotelService.THShift();
        public ShiftSumNewWindow(string class_no)
        {
            InitializeComponent();
            // Runs before DisplayReport so that pList already holds the three flags passed to the
            // report.
            InnitShow();
            query_shift._no = class_no;
            // Subscribed before DisplayReport so that the report can request its data sets through
            // crp_OnLoadData as it renders.
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);

            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
            crp.DisplayReport(ReportViewer, "ShiftReport.rdlx", null, pList);               
            
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the live keyboard state rather than e.Key, so any key event raised while F1
            // is held down opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mousePoint = e.GetPosition(sender as UIElement);
            // The callback returns Stop after the first result, so only the topmost visual under
            // the click is examined; help opens only when that visual is an Image named helpBtn.
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(
               (HitTestResult r) =>
               {
                   if (r.VisualHit is System.Windows.Controls.Image)
                   {
                       System.Windows.Controls.Image grid = r.VisualHit as System.Windows.Controls.Image;
                       if (grid.Name == "helpBtn")
                       {
                           HelpAction();
                       }
                   }
                   return HitTestResultBehavior.Stop;
               }),
                         new PointHitTestParameters(mousePoint));
        }
        private void HelpAction()
        {

            string path = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the help file from the application's base directory at a fixed topic anchor.
            System.Windows.Forms.Help.ShowHelp(null, path + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "交班.html#7.9.1.2");
        }


        /// <summary>
        /// Routes each report data request by data source and data set name; any unrecognised pair
        /// gets null.
        /// </summary>
        private object crp_OnLoadData(ReportDataSet rds)
        {

            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
              return load_data();
                
            }

            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
              return GetDateData();
            }

            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet3")
            {
              return GetDateData3();
            }
            return null;
           
        }

        /// <summary>
        /// The settlement sum adds the ten _acc_ payment fields, treating nulls as 0; for example
        /// cash 100, bank 50.5 and WeChat 20 with the rest null gives 170.5. The income figure is
        /// room plus shop. The _cash_ line is built the same way from the _cash_ fields.
        /// </summary>
        private object GetDateData3()
        {
          List<SumMoney> lst = new List<SumMoney>();
          SumMoney sm=new SumMoney();
          decimal acc_sum;
          decimal cash_sum;
          //结算对账，总和=现金+银行+会员+挂账+免单+支票+有价证券+其他+微信+支付宝
          acc_sum = Shift._acc_cash_sum.GetValueOrDefault() + Shift._acc_bank_sum.GetValueOrDefault() + Shift._acc_member.GetValueOrDefault() + Shift._acc_gua_sum.GetValueOrDefault() + Shift._acc_free.GetValueOrDefault()
                + Shift._acc_check.GetValueOrDefault() + Shift._acc_securities.GetValueOrDefault() + Shift._acc_other.GetValueOrDefault() + Shift._acc_wxinpay.GetValueOrDefault() + Shift._acc_alipay.GetValueOrDefault();
          // Only the settlement sum is rounded to two decimals; cash_sum below is not rounded.
          acc_sum = Math.Round(acc_sum, 2);
          var acc_jm = Shift._acc_room_sum.GetValueOrDefault() + Shift._acc_shop_sum.GetValueOrDefault();
          sm.AccSum = "结算：      " + acc_sum + "(其中第三方消费应收:" + Shift._acc_third_party + ")            收入：   " + acc_jm;
          cash_sum = Shift._cash_cash_sum.GetValueOrDefault() + Shift._cash_bank_sum.GetValueOrDefault() + Shift._cash_member.GetValueOrDefault() + Shift._cash_gua_sum.GetValueOrDefault() + Shift._cash_free.GetValueOrDefault()
                + Shift._cash_check.GetValueOrDefault() + Shift._cash_securities.GetValueOrDefault() + Shift._cash_other.GetValueOrDefault() + Shift._cash_alipay.GetValueOrDefault() + Shift._cash_wxinpay.GetValueOrDefault();
          var cash_jm = Shift._cash_room_sum.GetValueOrDefault() + Shift._cash_shop_sum.GetValueOrDefault();
          sm.CashSum = "结算：      " + cash_sum + "(其中含第三方消费应收:" + Shift._cash_third_party + ")            收入：   " + cash_jm;
          lst.Add(sm);
            return lst;
          
        }


        private object load_data()
        {
            // Replaces the Shift instance with the record found by query_shift, so DataSet3 later
            // formats these values.
            Shift = Model.ServiceConnect.HotelConnect.SearchHShiftObject(query_shift);
            // Derived totals are written back onto the record so the report can bind them; every
            // nullable input counts as 0 when missing.
            Shift._y_shift_total = Shift._acc_room_sum.GetValueOrDefault() + Shift._acc_shop_sum.GetValueOrDefault() + Shift._memberpay_others.GetValueOrDefault() +
                Shift._memberpay_cash.GetValueOrDefault() + Shift._memberpay_bank.GetValueOrDefault() + Shift._acc_third_party;
            Shift._y_shift_deduction = Shift._acc_member.GetValueOrDefault() + Shift._acc_gua_sum.GetValueOrDefault() + Shift._acc_free.GetValueOrDefault() + Shift._acc_check.GetValueOrDefault()
                + Shift._acc_securities.GetValueOrDefault() + Shift._acc_other.GetValueOrDefault() + Shift._acc_wxinpay.GetValueOrDefault() + Shift._acc_alipay.GetValueOrDefault() + Shift._memberpay_others.GetValueOrDefault();
            Shift._s_shift_total = Shift._cash_room_sum.GetValueOrDefault() + Shift._cash_shop_sum.GetValueOrDefault() + Shift._cash_member_pay.GetValueOrDefault() + Shift._cash_third_party;
            Shift._s_shift_deduction = Shift._cash_member.GetValueOrDefault() + Shift._cash_gua_sum.GetValueOrDefault() + Shift._cash_free.GetValueOrDefault() + Shift._cash_check.GetValueOrDefault()
                + Shift._cash_securities.GetValueOrDefault() + Shift._cash_other.GetValueOrDefault() + Shift._cash_wxinpay.GetValueOrDefault() + Shift._cash_alipay.GetValueOrDefault() + Shift._memberpay_others.GetValueOrDefault();

            // The merge happens after both deduction totals are computed, so those totals take
            // check amounts from the separate check fields rather than from the merged value.
            Shift._acc_other = Shift._acc_other.GetValueOrDefault() + Shift._acc_check.GetValueOrDefault();   //其它，支票合并显示
            Shift._cash_other = Shift._cash_other.GetValueOrDefault() + Shift._cash_check.GetValueOrDefault();   //其它，支票合并显示
            // Wrapped in a list because the report binds a collection; the data set always has
            // exactly one row.
            return new List<Model.HotelService.THShift> { Shift };
        }

        private object GetDateData()
        {
            return SetQtsk(query_shift._no);
        }


        /// <summary>
        /// Lists creators from both account tables for this class number and the current user's
        /// hotel, leaving out "System". n is filled in the same order as list_c, so index i pairs a
        /// creator id with its display name.
        /// </summary>
        private List<ReceptionMoney> SetQtsk(string classno)
        {


          // Both queries are limited to the logged-in user's hotel code.
          var tc = Model.ServiceConnect.HotelConnect.SearchHAccounts(new Model.HotelService.THAccounts() { _class_no = classno, _hotel_code = Common.User.GetUser()._hotel_code });

          var uc = Model.ServiceConnect.HotelConnect.SearchHUnitAccount(new Model.HotelService.THUnitAccount() { _class_no = classno, _hotel_code = Common.User.GetUser()._hotel_code });

            var list_c = tc.Where(a => a._creater != "System").Select(a => a._creater).Distinct().ToList();
            var list_u = uc.Where(a => a._creater != "System").Select(a => a._creater).Distinct().ToList();
            // Union already drops duplicates, so the list holds each creator once whichever table
            // it came from.
            list_c = list_c.Union(list_u).ToList();
            List<string> n = new List<string>();
            list_c = list_c.Distinct().ToList();
            foreach (var c in list_c)
            {
              // FirstOrDefault yields null when no login matches the creator id; the creator id is
              // then shown as the name.
              var gu = Model.ServiceConnect.UserConnect.QueryHUserLogin(new Model.UserService.THUser() { _user_id = c }).FirstOrDefault();
              var gy = gu != null ? gu._name : c;
                n.Add(gy);
            }

            List<ReceptionMoney> lst = new List<ReceptionMoney>();

            // With no creators the loop is skipped and an empty list is returned.
            if (list_c.Count() > 0)
            {

              for (int i = 0; i < n.Count(); i++)
              {

                // Each payment type is computed as receipts of three business types minus refunds
                // of one type, plus unit-account top-ups whose _source is blank. For example, cash
                // receipts of 200 and 300, a 50 cash refund and a 100 blank-source top-up give
                // 550.
                decimal? money_xj = 0;
                decimal? money_yhk = 0;
                decimal? money_wx = 0;
                decimal? money_zfb = 0;

                tc.Where(a =>
                  a._creater == list_c.ToList().ElementAt(i)
                  && (a._business_type == "YW-JS-SK-XJ" || a._business_type == "YW-JS-YJ-XJ" || a._business_type == "YW-JS-DJ-XJ")
                  ).ToList().ForEach(b => money_xj = money_xj + b._money);

                money_xj = money_xj - tc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-JS-TK-XJ").Sum(cc => cc._money);

                // Unit-account top-ups that have a non-blank _source are left out of the creator's
                // cash.
                money_xj = money_xj + uc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-CZ-SR-XJ" && string.IsNullOrWhiteSpace(a._source)).Sum(cc => cc._money);

                tc.Where(a =>
                  a._creater == list_c.ToList().ElementAt(i)
                  && (a._business_type == "YW-JS-SK-YHK" || a._business_type == "YW-JS-YJ-YHK" || a._business_type == "YW-JS-DJ-YHK")
                  ).ToList().ForEach(b => money_yhk = money_yhk + b._money);

                money_yhk = money_yhk - tc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-JS-TK-YHK").Sum(cc => cc._money);

                money_yhk = money_yhk + uc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-CZ-SR-YHK" && string.IsNullOrWhiteSpace(a._source)).Sum(cc => cc._money);

                //微信
                tc.Where(a =>
                  a._creater == list_c.ToList().ElementAt(i)
                  && (a._business_type == "YW-JS-SK-WXinPay" || a._business_type == "YW-JS-YJ-WXinPay" || a._business_type == "YW-JS-DJ-WXinPay")
                  ).ToList().ForEach(b => money_wx = money_wx + b._money);

                money_wx = money_wx - tc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-JS-TK-WeChatPay").Sum(cc => cc._money);

                money_wx = money_wx + uc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-CZ-SR-WXin" && string.IsNullOrWhiteSpace(a._source)).Sum(cc => cc._money);

                //支付宝
                tc.Where(a => a._creater == list_c.ToList().ElementAt(i) && (a._business_type == "YW-JS-SK-AliPay" || a._business_type == "YW-JS-YJ-AliPay" || a._business_type == "YW-JS-DJ-AliPay")).ToList().ForEach(b => money_zfb = money_zfb + b._money);

                money_zfb = money_zfb - tc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-JS-TK-AliPay").Sum(cc => cc._money);

                money_zfb = money_zfb + uc.Where(a => a._creater == list_c.ToList().ElementAt(i) && a._business_type == "YW-CZ-SR-Ali" && string.IsNullOrWhiteSpace(a._source)).Sum(cc => cc._money);

                ReceptionMoney rm = new ReceptionMoney();
                rm.Name = n[i];
                // Convert.ToDecimal turns a null total into 0.
                rm.CashMoney = Convert.ToDecimal(money_xj);
                rm.BankMoney = Convert.ToDecimal(money_yhk);
                rm.AliMoney = Convert.ToDecimal(money_zfb);
                rm.WeixinMoney = Convert.ToDecimal(money_wx);
                lst.Add(rm);
              }
            }


            return lst;


        }
      
      /// <summary>
      /// Three "True"/"False" strings passed in order as parameters to DisplayReport.
      /// </summary>
      private List<string> pList = new List<string>();

        private void InnitShow()
        {
            // Clearing first keeps the list at exactly three entries if InnitShow runs more than
            // once.
            pList.Clear();
            // First() throws when no constant with this code exists, so the window cannot open
            // without it.
            string NO_yb_znsb = Model.ServiceConnect.HotelConnect.SearchHSysConstant(new Model.HotelService.THSysConstant() { _code = Common.Constants.JBMS }).First()._first_value;
            // Exactly one flag is "False" and the constant picks its position: "1" gives the
            // first, "2" the second, and any other value the third.
            if (NO_yb_znsb.Equals("1"))
            {
                pList.Add("False");
                pList.Add("True");
                pList.Add("True");
            }else if (NO_yb_znsb.Equals("2")) 
            {
               
                pList.Add("True");
                pList.Add("False");
                pList.Add("True");
            }else{
                pList.Add("True");
                pList.Add("True");
                pList.Add("False");
                
            }
        }


        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the export to the CommReport instance, with a title string as its argument.
            crp.ExprtOut("交班表");
        }


    }
}
