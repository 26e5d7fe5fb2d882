/*
 * Looks up rooms through the room business layer. A missing or blank hotel code is first filled
 * with the code of the first hotel that the hotel search returns for an empty filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;

namespace MELREVIO.Server.Service.Room.Impl
{
    public partial class RoomService
    {
        /// <summary>
        /// 按条件查询房间（未给酒店编码时为本店）
        /// </summary>
        public List<TRRoom> SearchRRooms(TRRoom rRoom)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(rRoom.HotelCode))
                {
                    THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault();
                    // If no hotel is found, the code stays null. The caller's rRoom object is
                    // changed in place either way.
                    rRoom.HotelCode = hotel == null ? null : hotel.HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception carrying only the original
                // message.
                throw new Exception(ex.Message);
            }
        }
    }
}
