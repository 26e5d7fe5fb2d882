// Stand-ins for the OTA channel clients MELREVIO.Server.Common.QuhuhuCalling (the Qunar/Quhuhu door-lock calls),
// MELREVIO.Server.Common.QuhuhuOrder (the Qunar/Quhuhu order write-back) and
// MELREVIO.Server.Common.ZhonghuiOrderByException (the ZhongHui order-state report). No channel is opened on this
// machine: every call answers NotOpened, which the callers treat as a failed call.
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.ZhongHui;

namespace MELREVIO.Server.Common
{
    public class QuhuhuCalling
    {
        public const string NotOpened = "not opened";

        public string QuhuhuCheckIn(string hotelId, string roomId, string orderNo, string telNo)
        {
            return NotOpened;
        }

        public string QuhuhuCheckOut(string hotelId, string roomId, string orderNo)
        {
            return NotOpened;
        }

        public string QuhuhuChangeRoom(string hotelId, string newRoomId, string roomId, string orderNo, string orderContent)
        {
            return NotOpened;
        }

        public string QuhuhuExtendCheckOutTime(string hotelId, string roomId, string checkOutTime, string orderNo, string orderContent)
        {
            return NotOpened;
        }
    }

    public class QuhuhuOrder
    {
        public string CheckIn(QunarCheckOrderModel model)
        {
            return QuhuhuCalling.NotOpened;
        }

        public string CheckOut(QunarCheckOrderModel model)
        {
            return QuhuhuCalling.NotOpened;
        }

        public string ConfirmOrder(string channel, string hotelNo, string channelOrderNo, string orderNo, string operatorGuid, string operatorName)
        {
            return QuhuhuCalling.NotOpened;
        }

        public string RefuseOrder(string channel, string hotelNo, string channelOrderNo, string orderNo, string reasonType, string reason, string operatorGuid, string operatorName)
        {
            return QuhuhuCalling.NotOpened;
        }
    }

    public static class ZhonghuiOrderByException
    {
        public static string OrdersExceptionMore(Orderstatus orderstatus, List<OrderExamine> orders)
        {
            return QuhuhuCalling.NotOpened;
        }
    }
}
