/*
 * Holds one room price row in a serializable object. Each of the seven private fields is read and
 * written unchanged through its get/set property. Nothing validates, converts or links the values,
 * so callers fill and read it directly.
 */
using System;

namespace MELREVIO.Server.NewModel.Hotel.BO
{
    /// <summary>
    /// 房型价格：按入住类型、客源、入住标准取得的房价与早餐数
    /// </summary>
    [Serializable]
    public class RoomPriceModelNew
    {
        /// <summary>
        /// BreakFastNum is kept as a string, not a number. Any count has to be parsed by whoever
        /// reads it, and null or empty text passes through unchecked.
        /// </summary>
        private string _break_fast_num;
        private string _check_in_stand_code;
        private string _custorm_type_code;
        private string _event_code;
        /// <summary>
        /// RoomPrice and Type are non-nullable, so a new instance reports 0 for both. An unset
        /// price therefore cannot be told apart from a price explicitly set to 0.
        /// </summary>
        private decimal _room_price;
        private string _room_type_code;
        private int _type;

        public string BreakFastNum
        {
            get { return _break_fast_num; }
            set { _break_fast_num = value; }
        }

        public string CheckInStandCode
        {
            get { return _check_in_stand_code; }
            set { _check_in_stand_code = value; }
        }

        public string CustormTypeCode
        {
            get { return _custorm_type_code; }
            set { _custorm_type_code = value; }
        }

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
        }

        public decimal RoomPrice
        {
            get { return _room_price; }
            set { _room_price = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
