/*
 * One cashier's stay row in the check-in performance report, with per-stay figures and grand, team
 * and further totals repeated on each row.
 */
using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 入住业绩报表: one stay credited to a cashier, with the running and team totals.
    /// </summary>
    public class CheckinFeatRptModel
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Cashier { get; set; }
        public string Roomno { get; set; }
        public string GuestName { get; set; }
        public string RoomType { get; set; }
        public decimal RoomPrice { get; set; }
        public DateTime CheckinTime { get; set; }
        public DateTime CheckoutTime { get; set; }
        /// <summary>
        /// Per-stay count, nights, room fee and consumption; Nights is a float, so part nights can
        /// be stored.
        /// </summary>
        public int num { get; set; }
        public float Nights { get; set; }
        public decimal RoomFee { get; set; }
        public decimal Consume { get; set; }
        /// <summary>
        /// Totals copied into every row, so a report can print them from any row; this class does
        /// not compute them.
        /// </summary>
        public int NumTotal { get; set; }
        public float NightsTotal { get; set; }
        public decimal RoomFeeTotal { get; set; }
        public decimal ConsumeTotal { get; set; }
        /// <summary>
        /// Team totals; the lowercase names are bound as they stand.
        /// </summary>
        public int teamNum { get; set; }
        public float teamNights { get; set; }
        public decimal teamRoom { get; set; }
        public decimal teamConsume { get; set; }
        /// <summary>
        /// A further set of totals in the same shape, under its own names.
        /// </summary>
        public int Numt { get; set; }
        public float Nightst { get; set; }
        public decimal Roomt { get; set; }
        public decimal Consumet { get; set; }
    }
}
