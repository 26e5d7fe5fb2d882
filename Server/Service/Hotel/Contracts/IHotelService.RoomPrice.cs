/*
 * Declares one IHotelService operation that returns RoomPriceModelNew entries for a list of room
 * type codes, with five further string inputs.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.NewModel.Hotel.BO;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        List<RoomPriceModelNew> GetRoomPrice(List<string> roomTypeCodes, string checkInType, string customType, string customCode, string checkStandCode, string hotelCode);
    }
}
