/*
 * Declares a search returning THHotel records that match an example THHotel.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHHotelBusiness
    {
        List<THHotel> SearchHHotel(THHotel obj);
    }
}
