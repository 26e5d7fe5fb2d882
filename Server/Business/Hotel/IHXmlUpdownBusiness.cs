/*
 * Declares one operation taking an order and two hotel codes, reporting success.
 */
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHXmlUpdownBusiness
    {
        bool SetOrderByAl(TUOrder order, string hotelCode, string qlyHotelCode);
    }
}
