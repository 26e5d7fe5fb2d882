using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 按房价规格分析 数据models
    /// </summary>
    public class CheckinAnalysisByStandardModel
    {
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 住房数(当日)
        /// </summary>
        public int DayFS { get; set; }
        /// <summary>
        /// 住房数(月)
        /// </summary>
        public int MonthFS { get; set; }
        /// <summary>
        /// 客房晚数
        /// </summary>
        public float Nights { get; set; }
        /// <summary>
        /// 客房率
        /// </summary>
        public float RentRate { get; set; }
        /// <summary>
        /// 营业收入
        /// </summary>
        public decimal Revenues { get; set; }
        /// <summary>
        /// 平均房价
        /// </summary>
        public decimal AverageFJ { get; set; }
        /// <summary>
        /// 客房晚数(当月)
        /// </summary>
        public float NightsDY { get; set; }
        /// <summary>
        /// 客房率(当月)
        /// </summary>
        public float RentRateDY { get; set; }
        /// <summary>
        /// 营业收入(当月)
        /// </summary>
        public decimal RevenuesDY { get; set; }
        /// <summary>
        /// 平均房价(当月)
        /// </summary>
        public decimal AverageFJDY { get; set; }
        /// <summary>
        /// 房价规格
        /// </summary>
        public string CheckinStandard { get; set; }
    }
}
