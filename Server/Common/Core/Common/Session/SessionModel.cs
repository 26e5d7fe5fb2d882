using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Core.Common.Session
{
    /// <summary>What the server keeps for a logged-in client.</summary>
    public class SessionModel
    {
        private readonly List<string> roomList = new List<string>();

        /// <summary>The logged-in user, with the hotels and rights read at login.</summary>
        public THUser ThUser { get; set; }

        /// <summary>Codes of rooms changed since the client last read them.</summary>
        public List<string> RoomList
        {
            get { return roomList; }
        }
    }
}
