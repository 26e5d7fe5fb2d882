// Stand-in for the in-room TV system client MELREVIO.Server.Common.TvSystem (welcome screen and guest state of the
// room's TV). No TV system is connected to this machine: GetOpen answers false, so the callers send nothing, and a
// command sent anyway goes nowhere.
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.PingLianKeJi;
using MELREVIO.Server.NewModel.TvSystemApi;

namespace MELREVIO.Server.Common
{
    public class TvSystem
    {
        /// <summary>Whether the hotel uses the TV system.</summary>
        public bool GetOpen(string hotelCode)
        {
            return false;
        }

        public string openRoom(CommByOpenRoom room, string hotelCode, GuestList guest)
        {
            return string.Empty;
        }

        public string closeRoom(CommByCloseRoom room, string hotelCode, GuestList guest)
        {
            return string.Empty;
        }

        public string changeRoom(ChangeRoom room, string hotelCode)
        {
            return string.Empty;
        }

        public string changeRoom(RequestPingLian room, string hotelCode)
        {
            return string.Empty;
        }
    }
}
