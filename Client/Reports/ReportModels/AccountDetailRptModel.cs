/*
 * One row of the account detail report, with a field for each charge and payment method. The row
 * repeats the report's BeginTime and EndTime.
 */
using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 账务明细报表: one order's charges and payments in the queried range.
    /// </summary>
    public class AccountDetailRptModel
    {
        public string OrderNo { get; set; }
        public string RoomNo { get; set; }
        public string Name { get; set; }
        public string TeamName { get; set; }
        /// <summary>
        /// Arrival and leave times are kept as text, unlike the DateTime range fields below.
        /// </summary>
        public string ArrivalTime { get; set; }
        public string LeaveTime { get; set; }
        public decimal RoomPrice { get; set; }
        public decimal MiniBar { get; set; }
        public decimal TotalConsumption { get; set; }
        public decimal CashDeposit { get; set; }
        public decimal CashCollection { get; set; }
        public decimal CashRefund { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class computes this or the other total fields from
        /// their parts.
        /// </summary>
        public decimal TotalCash { get; set; }
        public decimal Bank { get; set; }
        public decimal MemberCard { get; set; }
        public decimal WXinPay { get; set; }
        public decimal WXinRefund { get; set; }
        public decimal TotalWXin { get; set; }
        public decimal Gua { get; set; }
        public decimal AliPay { get; set; }
        public decimal AliRefund { get; set; }
        public decimal TotalAli { get; set; }
        public decimal CreditInPay { get; set; }
        public decimal OtherPay { get; set; }
        public decimal TotalPay { get; set; }
        /// <summary>
        /// The same range on every row, so a report bound to any row can show the query period.
        /// </summary>
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
