// Stand-ins for the mobile door-lock clients MELREVIO.Server.Common.LockMobileSystems and WLockService (mobile room
// keys sent to the guest's phone). No lock system is connected to this machine: GetOpen answers false, so the
// callers make and clear no keys, and a lock command sent anyway goes nowhere.
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Common
{
    public class LockMobileSystems
    {
        /// <summary>Whether the hotel uses the mobile lock system.</summary>
        public bool GetOpen(string hotelCode)
        {
            return false;
        }

        /// <summary>Sends a key for the room to the guest's mobile.</summary>
        public string MakeCard(RequestBySend request)
        {
            return string.Empty;
        }

        /// <summary>Cancels the room's mobile keys.</summary>
        public string ClearCard(RequestByClear request)
        {
            return string.Empty;
        }
    }

    /// <summary>A lock command for one room.</summary>
    public class SingleLockParameter
    {
        public string roomno { get; set; }
        public int locktype { get; set; }
        public string mobile { get; set; }
        public string hotelcode { get; set; }
        public string realcardnumber { get; set; }
    }

    public class WLockService
    {
        /// <summary>Locks or unlocks a room's lock for the member's card.</summary>
        public string WLLock(SingleLockParameter parameter)
        {
            return string.Empty;
        }
    }
}
