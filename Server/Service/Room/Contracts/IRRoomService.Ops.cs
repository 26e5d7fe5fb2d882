/*
 * Adds to the partial IRRoomService contract a search operation that takes a TRRoom filter and
 * returns a list of TRRoom.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Room;

namespace MELREVIO.Server.Service.Room
{
    public partial interface IRRoomService
    {
        [OperationContract]
        List<TRRoom> SearchRRooms(TRRoom rRoom);
    }
}
