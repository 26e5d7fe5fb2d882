using System;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Registration codes stored with the hotels.</summary>
    public class RegisterCodeBusiness
    {
        /// <summary>The registration code stored for the hotel with this code, or an empty string.</summary>
        public string GetRegisterCode(string code)
        {
            var hotel = AreaDb.Find(new THHotel { HotelCode = code }).FirstOrDefault();
            return hotel == null ? string.Empty : hotel.RegCode ?? string.Empty;
        }
    }
}
