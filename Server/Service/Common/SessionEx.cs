using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Core.Common.Session;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>Tells the logged-in clients which rooms changed.</summary>
    public static class SessionEx
    {
        /// <summary>Adds the rooms (one code or a comma-separated list) to the sessions of the hotel, or of every hotel when none is given.</summary>
        public static void AddRoomListToSeeion(string roomCodes, string hotelCode = null)
        {
            if (!string.IsNullOrEmpty(roomCodes))
            {
                AddRoomListToSeeion(roomCodes.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToList(), hotelCode);
            }
        }

        /// <summary>Adds the rooms to the sessions of the hotel, or of every hotel when none is given.</summary>
        public static void AddRoomListToSeeion(List<string> roomCodes, string hotelCode = null)
        {
            if (roomCodes == null || roomCodes.Count == 0)
            {
                return;
            }
            foreach (object value in Session.GetSession.SessionDic().Values)
            {
                SessionModel session = value as SessionModel;
                if (session == null || (hotelCode != null && session.ThUser != null && session.ThUser.HotelCode != hotelCode))
                {
                    continue;
                }
                lock (session.RoomList)
                {
                    foreach (string code in roomCodes)
                    {
                        if (!session.RoomList.Contains(code))
                        {
                            session.RoomList.Add(code);
                        }
                    }
                }
            }
        }
    }
}
