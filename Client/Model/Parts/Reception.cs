using System;

namespace Model.UserModels
{
    /// <summary>
    /// 入住标准: one entry of a stay-standard picker (normal, special plan, hourly or free standard).
    /// </summary>
    public partial class CheckInStandard
    {
        public string StandardCode { get; set; }

        public string StandardName { get; set; }

        /// <summary>The standard's check-out time of day.</summary>
        public DateTime? OutTime { get; set; }

        /// <summary>Hours of an hourly standard.</summary>
        public int? TimeLength { get; set; }
    }

    /// <summary>
    /// 订单查询类型: one entry of an order-kind filter (Constants.Ordertype…).
    /// </summary>
    public class OrderInquiryType
    {
        public string OrderType { get; set; }
    }

    /// <summary>
    /// 订单查询日期: one entry of a date-range filter (Constants.Orderdate…).
    /// </summary>
    public class OrderInquiryDate
    {
        public string OrderDate { get; set; }
    }
}
