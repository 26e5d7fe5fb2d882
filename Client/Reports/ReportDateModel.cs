using System;

namespace Reports
{
    /// <summary>
    /// Time range, hotel name and room count for a date-range report.
    /// </summary>
    public class ReportDateModel
    {
        /// <summary>
        /// 时间段开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 时间段结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 酒店名称
        /// </summary>
        public string HotelName { get; set; }
        /// <summary>
        /// 台数 
        /// </summary>
        public int RoomNum { get; set; }
    }
}
