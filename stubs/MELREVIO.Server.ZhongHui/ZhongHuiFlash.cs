// Stand-ins for the ZhongHui hub's flash check-in and flash check-out calls (MELREVIO.Server.Common.ZhongHuiFlashCheckin,
// ZhongHuiFlashCheckout). No hub is reachable from this machine: each call answers NotOpened, which the callers treat
// as a failed notice (they look for "Success" in the reply).
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.ZhongHui;

namespace MELREVIO.Server.Common
{
    public static class ZhongHuiFlashCheckin
    {
        public const string NotOpened = "<Result>NotOpened</Result>";

        /// <summary>Check-in notices for the hub's orders; <paramref name="states"/> is the order state sent.</summary>
        public static string OrderCheckInNoticeRQ(List<OrderCheckInNoticeRQ> notices, string states)
        {
            return NotOpened;
        }
    }

    public static class ZhongHuiFlashCheckout
    {
        /// <summary>Payment requests of the hub's orders at check-out.</summary>
        public static string OrderApplyPaymentRQ(List<OrderApplyPaymentRQ> requests)
        {
            return ZhongHuiFlashCheckin.NotOpened;
        }
    }
}
