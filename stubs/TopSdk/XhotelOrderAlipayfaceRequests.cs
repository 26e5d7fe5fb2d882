// Stand-in for the Taobao Open Platform SDK's (TopSdk.dll) credit-stay order requests
// (taobao.xhotel.order.alipayface.*): the fields the server fills in.
using System;
using System.Collections.Generic;

namespace Top.Api.Request
{
    /// <summary>Creates a credit-stay order.</summary>
    public class XhotelOrderAlipayfaceCreateRequest
    {
        public long? TotalFee { get; set; }
        public DateTime? CheckIn { get; set; }
        public DateTime? CheckOut { get; set; }
        public string HotelCode { get; set; }
        public string OutOrderId { get; set; }
        public long? RoomQuantity { get; set; }
        public string RoomtypeName { get; set; }
        public List<GuestDomain> Guests_ { get; set; }

        public class GuestDomain
        {
            public bool? IsMain { get; set; }
            public long? IdType { get; set; }
            public string IdNumber { get; set; }
            public string Name { get; set; }
            public string Phone { get; set; }
            public long? EncryptType { get; set; }
        }
    }

    /// <summary>Changes a credit-stay order's state (OptType) and dates.</summary>
    public class XhotelOrderAlipayfaceUpdateRequest
    {
        public long? Tid { get; set; }
        public long? OptType { get; set; }
        public string CheckinDate { get; set; }
        public string CheckoutDate { get; set; }
    }

    /// <summary>Settles a credit-stay order at check-out.</summary>
    public class XhotelOrderAlipayfaceSettleRequest
    {
        public long? Tid { get; set; }
        public string RoomNo { get; set; }
        public long? TotalRoomFee { get; set; }
        public long? OtherFee { get; set; }
        public string OtherFeeDetail { get; set; }
        public DateTime? CheckOut { get; set; }
        public string Memo { get; set; }
    }

    /// <summary>Cancels a credit-stay settlement.</summary>
    public class XhotelOrderAlipayfaceCancelsettleRequest
    {
        public long? Tid { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>Asks whether a guest qualifies for a credit stay.</summary>
    public class XhotelOrderAlipayfaceCheckRequest
    {
        public long? TotalFee { get; set; }
        public string IdNumber { get; set; }
        public string GuestName { get; set; }
        public string HotelCode { get; set; }
    }

    /// <summary>Extends a credit-stay order.</summary>
    public class XhotelOrderAlipayfaceExtendRequest
    {
        public long? Tid { get; set; }
        public long? ExtendFee { get; set; }
        public DateTime? CheckOut { get; set; }
        public string ExtendDailyPriceInfo { get; set; }
    }
}
