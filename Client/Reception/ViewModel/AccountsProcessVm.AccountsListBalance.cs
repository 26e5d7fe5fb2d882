/*
 * Totals a list of bill entries into an AccountStatistics summary used at checkout. One method
 * walks the entries and routes each amount by its business-type code into running totals for
 * charges, payments and other receivables. It then combines those totals into total consumption,
 * total collected and a balance. It reads the class's AccountsOrders only to decide whether member
 * entries of a group order are skipped, and it sets no fields.
 */
using System;
using System.Collections.Generic;
using Common.ViewModelBase;
using Telerik.Windows.Controls;
using Model.AccountsManager;
using Reception.BaseInfo;
using Common.CommandArgs;
using Common.Command;
using Model;
using Common.Helper;
using Reception.Views;
using Model.HotelModels;
using Model.HotelService;
using Model.UserService;
using Model.UserModels;
using Reception.Behavior;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Reception.ViewModel
{
    /// <summary>
    /// 订单结算ViewModel
    /// </summary>
    public partial class AccountsProcessVm : BaseViewModel
    {
        /// <summary>
        /// 计算选择账单的余额
        /// </summary>
        /// <param name="accountsList">账单集合</param>
        /// <returns></returns>
        public AccountStatistics GetSelectedAccoutsBalance(List<Accounts> accountsList)
        {
            // Each running total starts at zero and is rounded to two decimal places after every
            // change, so the returned figures carry at most two decimals.
            decimal? all_ArrivalFee = new decimal?(0.0M);       //房费合计
            decimal? all_GDZArrivalMoney = new decimal?(0.0M);    //消费金额合计
            decimal? all_VipArrivalMoney = new decimal?(0.0M);    //YW-SR-XF-CY合计
            decimal? all_RealCashMoney = new decimal?(0.0M);    //现金合计
            decimal? all_RealBankMoney = new decimal?(0.0M);    //银行卡合计
            decimal? all_YjMoney = new decimal?(0.0M);          //YW-JS-YJ合计
            decimal? all_RealRemitMoney = new decimal?(0.0M);    //YW-JS-YJ-YSQ合计
            decimal? all_HydbMoney = new decimal?(0.0M);        //YW-JS-YJ-HYDB合计
            decimal? all_VipCardMoney = new decimal?(0.0M);     //YW-JS-SK-HYK合计
            decimal? all_ZK = new decimal?(0.0M);               //单位挂账合计
            decimal? all_FreeingFee = new decimal?(0.0M);        //自卡挂账合计
            // Jcf gathers the settlement amounts routed to it below that are not the cash, bank
            // card or member card totals; it is later added into the amount collected.
            decimal? Jcf = new decimal?(0.0M);                  //其他收款合计
            decimal? all_SelectPcMoney = new decimal?(0.0M);    //个人挂账(应付)合计
            decimal? all_Yhpc = new decimal?(0.0M);             //个人挂账(应收)合计
            decimal? all_DirectIncome = new decimal?(0.0M);     //免单合计
            decimal? all_ZPKMoney = new decimal?(0.0M);      //转批金额
            decimal? all_DjjWzMoney = new decimal?(0.0M);     //YW-JS-DJJ合计
            decimal? all_Jcf = new decimal?(0.0M);              //其他账务合计
            decimal? all_DwPc = new decimal?(0.0M);             //非协议单位挂账(应收)合计
            decimal? all_HdPc = new decimal?(0.0M);             //非协议单位挂账(应付)合计
            decimal? ThirdMoney = new decimal?(0.0M);        //第三方挂账

            // Entries are handled in list order, but every change is an addition or a subtraction,
            // so the order does not change the totals beyond per-step rounding.
            foreach (Accounts ao in accountsList)
            {
                // For a group order (GroupMark "2") whose name is not the team master bill,
                // entries whose IsMalePay is "是" are skipped and add to no total; other orders
                // keep every entry.
                if (AccountsOrders.GroupMark == "2" && AccountsOrders._name != "团队总账务" && ao.IsMalePay == "是")
                    continue;

                // Codes with an explicit case never reach default, so the prefix checks there only
                // see codes not listed here.
                switch (ao._business_type)
                {
                    // All room-fee codes, including partial posting, add into the room fee total.
                    case "YW-SR-FF-QRZ":            //进入退房流程入账
                    case "YW-SR-FF-BRZ":            //部分入账,添加此行，防止转成房费记录后，房费没有被结算计算进去
                    case "YW-SR-FF-ZD":
                    case "YW-SR-FF-FFZK":
                    case "YW-SR-FF-JCF":
                        all_ArrivalFee = System.Math.Round((all_ArrivalFee + ao._money) ?? new decimal(0), 2);
                        break;
                    // These consumption codes add into the general consumption total, which later
                    // becomes part of total consumption.
                    case "YW-SR-XF-KFB":
                    case "YW-SR-XF-PC":
                    case "YW-SR-XF-HY":
                    case "YW-SR-XF-DH":
                    case "YW-SR-XF-KL":
                    case "YW-SR-XF-QT":
                        all_GDZArrivalMoney = System.Math.Round((all_GDZArrivalMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    // Dining consumption is added to both the VIP total and the general
                    // consumption total; only the latter feeds total consumption, so the result
                    // does not count it twice.
                    case "YW-SR-XF-CY":
                        all_VipArrivalMoney = System.Math.Round((all_VipArrivalMoney + ao._money) ?? new decimal(0), 2);
                        all_GDZArrivalMoney = System.Math.Round((all_GDZArrivalMoney + ao._money) ?? new decimal(0), 2);
                        break;

                    // Refunds subtract from the cash or bank total; for example, a 500 cash
                    // deposit followed by a 200 cash refund leaves cash at 300.
                    case "YW-JS-TK-XJ":
                        all_RealCashMoney = System.Math.Round((all_RealCashMoney - ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-TK-YHK":
                        all_RealBankMoney = System.Math.Round((all_RealBankMoney - ao._money) ?? new decimal(0), 2);
                        break;
                    // Deposits add to their payment-method total and also to the overall deposit
                    // total.
                    case "YW-JS-YJ-XJ":
                        all_RealCashMoney = System.Math.Round((all_RealCashMoney + ao._money) ?? new decimal(0), 2);
                        all_YjMoney = System.Math.Round((all_YjMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-YJ-YHK":
                        all_RealBankMoney = System.Math.Round((all_RealBankMoney + ao._money) ?? new decimal(0), 2);
                        all_YjMoney = System.Math.Round((all_YjMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    // Deposits of this type and of the member-card transfer type below add to
                    // their own totals and the deposit total, but not to cash, bank or Jcf.
                    case "YW-JS-YJ-YSQ":
                        all_RealRemitMoney = System.Math.Round((all_RealRemitMoney + ao._money) ?? new decimal(0), 2);
                        all_YjMoney = System.Math.Round((all_YjMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-YJ-HYDB":
                        all_HydbMoney = System.Math.Round((all_HydbMoney + ao._money) ?? new decimal(0), 2);
                        all_YjMoney = System.Math.Round((all_YjMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-SK-XJ":
                        all_RealCashMoney = System.Math.Round((all_RealCashMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-SK-YHK":
                        all_RealBankMoney = System.Math.Round((all_RealBankMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-SK-HYK":
                        all_VipCardMoney = System.Math.Round((all_VipCardMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    // Agreement-unit, own-card, personal receivable and non-agreement receivable
                    // charges count as collected through Jcf, as well as in their own totals.
                    case "YW-JS-GZ-DW":   //单位结算的挂账金额
                        all_ZK = System.Math.Round((all_ZK + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-GZ-ZJ":   //自卡结算的挂账金额
                        all_FreeingFee = System.Math.Round((all_FreeingFee + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-GZ-GRR":   //个人挂账(应收)
                        all_Yhpc = System.Math.Round((all_Yhpc + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    // The GRC, GFC and third-party charges bypass Jcf; they feed other
                    // receivables, which are subtracted from the balance instead.
                    case "YW-JS-GZ-GRC":   //个人挂账(应付)
                        all_SelectPcMoney = System.Math.Round((all_SelectPcMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-GZ-GFR":   //非协议单位挂账(应收)
                        all_DwPc = System.Math.Round((all_DwPc + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-GZ-GFC":   //非协议单位挂账(应付)
                        all_HdPc = System.Math.Round((all_HdPc + ao._money) ?? new decimal(0), 2);
                        break;
                    // Free-of-charge, transfer and voucher amounts also count toward the amount
                    // collected through Jcf.
                    case "YW-JS-MD":  //免单
                        all_DirectIncome = System.Math.Round((all_DirectIncome + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-ZP":  //转批
                        all_ZPKMoney = System.Math.Round((all_ZPKMoney + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-DJJ":
                        all_DjjWzMoney = System.Math.Round((all_DjjWzMoney + ao._money) ?? new decimal(0), 2);
                        Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        break;
                    case "YW-JS-GZ-THIRD":  //第三方挂账
                        ThirdMoney = System.Math.Round((ThirdMoney + ao._money) ?? new decimal(0), 2);
                        break;
                    default:
                        // Unlisted collection, deposit or DJ-prefixed codes add to both the
                        // other-account total and Jcf.
                        if (ao._business_type.StartsWith("YW-JS-SK") || ao._business_type.StartsWith("YW-JS-YJ") || ao._business_type.StartsWith("YW-JS-DJ"))
                        {
                            all_Jcf = System.Math.Round((all_Jcf + ao._money) ?? new decimal(0), 2);
                            Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        }
                        else if (ao._business_type.StartsWith("YW-JS-TK"))
                        {
                            // Unlisted refund codes subtract, in the same way as the explicit cash
                            // and bank refund cases.
                            all_Jcf = System.Math.Round((all_Jcf - ao._money) ?? new decimal(0), 2);
                            Jcf = System.Math.Round((Jcf - ao._money) ?? new decimal(0), 2);
                        }
                        else
                        {
                            // Any other unlisted code is treated as an addition to Jcf, so a new
                            // charge code without its own case is counted as money collected.
                            all_Jcf = System.Math.Round((all_Jcf + ao._money) ?? new decimal(0), 2);
                            Jcf = System.Math.Round((Jcf + ao._money) ?? new decimal(0), 2);
                        }
                        break;
                }
            }

            //总消费
            decimal? all_Zxf = System.Math.Round((all_GDZArrivalMoney + all_ArrivalFee) ?? new decimal(0), 2);
            //其他应收
            decimal? all_OtherReceivables = System.Math.Round((all_SelectPcMoney + all_HdPc + ThirdMoney) ?? new decimal(0), 2);
            //入账收款
            decimal? all_Rzsk = System.Math.Round((all_RealCashMoney + all_RealBankMoney + all_VipCardMoney + Jcf) ?? new decimal(0), 2);
            //余额
            decimal? all_Ye = System.Math.Round((all_Rzsk - all_Zxf - all_OtherReceivables) ?? new decimal(0), 2);

            // Total consumption is room fees plus consumption; other receivables are the GRC, GFC
            // and third-party totals; collected is cash, bank, member card and Jcf; the balance is
            // collected minus consumption minus other receivables. Example: a room fee of 300,
            // dining of 50 and a cash deposit of 500 give Zxf 350, Zsk 500 and a balance of 150.
            AccountStatistics statistics = new AccountStatistics();
            statistics.Zxf = all_Zxf; //总消费
            statistics.Zsk = all_Rzsk;  //入账收款
            // The balance is stored negated, so the example's 150 becomes -150: a negative Ye
            // means more was collected than charged, and a positive one is still owed. An empty
            // list gives zero in every field.
            statistics.Ye = -all_Ye;
            statistics.OtherReceivables = all_OtherReceivables;

            // The caller receives a new instance on each call; nothing here keeps a reference to
            // it.
            return statistics;
        }
    }
}
