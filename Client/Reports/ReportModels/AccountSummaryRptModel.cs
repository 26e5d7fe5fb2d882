/*
 * One record of the account summary report: each field name has a *_Count integer and a decimal
 * amount of the same name, from the room-fee and consumption items through the payment methods,
 * plus the queried range.
 */
using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 账务汇总报表: counts and amounts per income item and payment method in the queried range.
    /// </summary>
    public class AccountSummaryRptModel
    {
        public int FF_QRZ_Count { get; set; }
        public decimal FF_QRZ { get; set; }
        public int FF_ZD_Count { get; set; }
        public decimal FF_ZD { get; set; }
        public int FF_BRZ_Count { get; set; }
        public decimal FF_BRZ { get; set; }
        public int FF_FFZK_Count { get; set; }
        public decimal FF_FFZK { get; set; }
        public int FF_JCF_Count { get; set; }
        public decimal FF_JCF { get; set; }
        public int XF_Minibar_Count { get; set; }
        public decimal XF_Minibar { get; set; }
        public int XF_Other_Count { get; set; }
        public decimal XF_Other { get; set; }
        /// <summary>
        /// In_Count and In_Total, like Pay_Count and Pay_Total further down, are stored as given;
        /// this class does not add up the fields before them.
        /// </summary>
        public int In_Count { get; set; }
        public decimal In_Total { get; set; }
        public int Cash_Count { get; set; }
        public decimal Cash { get; set; }
        public int Bank_Count { get; set; }
        public decimal Bank { get; set; }
        public int Card_Count { get; set; }
        public decimal Card { get; set; }
        public int Gua_Count { get; set; }
        public decimal Gua { get; set; }
        public int AliPay_Count { get; set; }
        public decimal AliPay { get; set; }
        public int WXinPay_Count { get; set; }
        public decimal WXinPay { get; set; }
        public int CreditIn_Count { get; set; }
        public decimal CreditIn { get; set; }
        public int Free_Count { get; set; }
        public decimal Free { get; set; }
        public int Cheque_Count { get; set; }
        public decimal Cheque { get; set; }
        public int Other_Count { get; set; }
        public decimal Other { get; set; }
        public int Pay_Count { get; set; }
        public decimal Pay_Total { get; set; }
        /// <summary>
        /// The range the summary covers; it is not checked that BeginTime comes before EndTime.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
