using System.Collections.Generic;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>The channel order audit under the name and state the check-out steps use.</summary>
    public static class CheckInServiceExtensions
    {
        /// <summary>
        /// Audits channel orders with the channel as <see cref="ICheckInService.ZhongHuiOrderAuditing"/> does;
        /// a guest leaving is reported as the channel's departure state.
        /// </summary>
        public static string AlneRiaOrderAuditing(this ICheckInService checkInService, List<TUOrder> tuoders, TUReserve tureserve, List<TUReserveRoom> tureserverooms, string residType, MELREVIO.Server.NewModel.AlneRia.Orderstatus orderstatus)
        {
            return checkInService.ZhongHuiOrderAuditing(tuoders, tureserve, tureserverooms, residType, MELREVIO.Server.NewModel.ZhongHui.Orderstatus.DepartureRoom);
        }
    }
}
