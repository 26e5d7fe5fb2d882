// What CheckInStandard needs of the client model beyond the generated types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.RoomService
{
    public partial class RoomPriceModel
    {
        /// <summary>
        /// The advance room fee (deposit) for a price: the price rounded up on its leading digit,
        /// e.g. 188 gives 200 and 200 gives 300.
        /// </summary>
        public static decimal GetAdvanceRoomFee(decimal price)
        {
            int wholePrice = (int)price;
            int leadingDigit = Convert.ToInt32(wholePrice.ToString().Substring(0, 1));
            int len = wholePrice.ToString().Length;
            return (decimal)((leadingDigit + 1) * Math.Pow(10, len - 1));
        }

        /// <summary>The hourly prices as the server stores them: Code is the hourly standard (_z_code), RoomTypeCode the room type.</summary>
        public static List<TRHourRoomPrice> ToHourRoomPrices(IEnumerable<RoomPriceModel> prices)
        {
            return prices.Select(p => new TRHourRoomPrice
            {
                _id = p.Id, _z_code = p.Code, _room_code = p.RoomTypeCode, _price = p.FullPrice, _start_price = p.StartPrice,
                _add_unit_time_price = p.AddUnitTimePrice, _add_top_money = p.AddTopMoney, _deposit = p.AdvanceRoomFee,
                _hotel_code = p.HotelCode, _last_mod_time = p.LastModTime, _remark = p.Remark
            }).ToList();
        }

        /// <summary>The special-room prices as the server stores them: Code is the special standard (_plan_code), RoomTypeCode the room type.</summary>
        public static List<TRSpecialRoomPrice> ToSpecialRoomPrices(IEnumerable<RoomPriceModel> prices)
        {
            return prices.Select(p => new TRSpecialRoomPrice
            {
                _id = p.Id, _plan_code = p.Code, _room_code = p.RoomTypeCode, _full_price = p.FullPrice, _start_price = p.StartPrice,
                _add_unit_time_price = p.AddUnitTimePrice, _add_top_money = p.AddTopMoney, _deposit = p.AdvanceRoomFee,
                _hotel_code = p.HotelCode, _last_mod_time = p.LastModTime, _remark = p.Remark
            }).ToList();
        }
    }
}
