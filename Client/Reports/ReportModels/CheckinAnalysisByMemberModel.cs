using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 按会员分析  数据models
    /// </summary>
    public class CheckinAnalysisByMemberModel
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
        /// 住房数
        /// </summary>
        public int ZFS { get; set; }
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
        /// 会员卡类型
        /// </summary>
        public string MemberLevel { get; set; }
    }
}
