// Stand-in for the IoT room-service client MELREVIO.Server.Common.WulianService (extends the stay on the room's smart
// devices). No IoT platform is connected to this machine: the call goes nowhere.
namespace MELREVIO.Server.Common
{
    public static class WulianService
    {
        /// <summary>Extends the guest's access to the room until <paramref name="checkOutTime"/> ("yyyy-MM-dd HH:mm:ss").</summary>
        public static string ExtendCheckInTime(string mobile, string roomNo, string cardNo, string checkOutTime)
        {
            return string.Empty;
        }
    }
}
