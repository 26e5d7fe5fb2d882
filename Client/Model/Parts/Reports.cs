using System;

namespace CustomerManagement.Bussiness
{
    /// <summary>
    /// 单位账务: one company/intermediary account entry as the account screens and the business
    /// reports' unit drill-down list it (a t_h_unit_account row).
    /// </summary>
    public partial class AClearingModel
    {
        public Model.HotelService.THUnitAccount _UnitAccount { get; set; }

        public string _order_no { get; set; }

        public string _room_no { get; set; }

        public string _name { get; set; }

        public string _custom_name { get; set; }

        public string _card_no { get; set; }

        public string _business_type { get; set; }

        public string _business_detail { get; set; }

        public decimal? _money { get; set; }

        public DateTime? _time { get; set; }

        public string _class_no { get; set; }

        public string _creater { get; set; }

        public string _remark { get; set; }
    }
}

namespace Model.HotelService
{
    public partial class CheckinChannelResult
    {
        /// <summary>The channel (market type) the row counts.</summary>
        public string Channel { get; set; }
    }
}
