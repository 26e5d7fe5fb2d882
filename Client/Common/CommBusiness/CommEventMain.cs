/*
 * Caches hotel promotion events and room prices fetched through HotelConnect. GetInUseEventMain
 * must run first to fill EVENT_MAIN_LIST, which both the room-type event filter and the event
 * pricing in GetRoomPrice read. Looking an event up by code uses a separate history cache filled
 * on demand. GetRoomPrice resolves a price type from the check-in and customer types and serves
 * repeated requests from ROOM_PRICE_LIST. On a miss it fetches the price and applies any event
 * adjustment before caching it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;

namespace Common.CommBusiness
{
    public class CommEventMain
    {
        /// <summary>
        /// Replaced wholesale by each GetInUseEventMain call; it is empty until then.
        /// </summary>
        public List<THEventMain> EVENT_MAIN_LIST = new List<THEventMain>();

        /// <summary>
        /// Entries persist for the object's lifetime and are never refreshed. hotelCode is not part
        /// of the lookup key.
        /// </summary>
        private List<RoomPriceModelNew> ROOM_PRICE_LIST = new List<RoomPriceModelNew>();
        private List<THEventMain> EVENT_MAIN_LIST_HIS = new List<THEventMain>();

        public void GetInUseEventMain(DateTime startDate)
        {
            DateTime start = startDate.Date;
            THEventMain _seacher_eventmain = new THEventMain();
            _seacher_eventmain._id = -4;
            _seacher_eventmain._start_date = start;
            _seacher_eventmain._end_date = start;
            _seacher_eventmain._event_type = "2";
            PageUtil page_info = null;
            EVENT_MAIN_LIST = HotelConnect.SearchTHEventMainByRoomPricePage(_seacher_eventmain, ref page_info).ToList();
        }

        //获取房型所有活动
        public List<THEventMain> GetEventMain(string roomType, string targetType, string targetCode)
        {
            List<THEventMain> _return = new List<THEventMain>();
            // This keeps events having at least one room price row for the room type.
            List<THEventMain> tempList = EVENT_MAIN_LIST.Where(x => x.thEventRoomPrice.Where(rp => rp._room_type_code == roomType).Count() > 0).ToList();

            if (tempList.Any())
            {
                // A target of type 7 matches any customer. Otherwise both type and code must
                // match. targetType must parse as an int, or int.Parse throws once a non-7 target
                // is reached.
                _return = tempList.Where(x => x.htEventTarget.Where(tg => (tg._target_type == 7) || (tg._target_type == int.Parse(targetType) && tg._target_code == targetCode)).Count() > 0).ToList();
            }
            return _return;
        }


        public THEventMain GetEventMain(string eventCode)
        {
            // Misses are not cached, so an unknown code queries the service on every call.
            THEventMain thmain = EVENT_MAIN_LIST_HIS.FirstOrDefault(x => x._event_code == eventCode);
            if (thmain != null)
            {
                return thmain;
            }
            else 
            {
                THEventMain _seacher_eventmain = new THEventMain();
                _seacher_eventmain._event_code = eventCode;
                PageUtil page_info = null;
                List<THEventMain> tempList = HotelConnect.SearchTHEventMainByRoomPricePage(_seacher_eventmain, ref page_info).ToList();

                if (tempList.Count > 0)
                {
                    EVENT_MAIN_LIST_HIS.Add(tempList.FirstOrDefault());
                    return tempList.FirstOrDefault();
                }
            }
            return null;
        }


        public RoomPriceModelNew GetRoomPrice(string roomTypeCode, int checkInType, string customType, string customCode, string checkStandCode, string eventCode, string hotelCode)
        {
            RoomPriceModelNew temppriceModel = new RoomPriceModelNew();
            int roomPriceType = 0;
            // Check-in types 2, 3 and 4 map to price types 4, 5 and 6. Any other check-in type
            // falls back to customer type "1", "2" or "3" mapping to 1, 2 or 3, and anything else
            // maps to 0.
            switch (checkInType)
            {
                case 2:
                    roomPriceType = 4;
                    break;
                case 3:
                    roomPriceType = 5;
                    break;
                case 4:
                    roomPriceType = 6;
                    break;
                default:
                    switch (customType)
                    {
                        case "1":
                            roomPriceType = 1;
                            break;
                        case "2":
                            roomPriceType = 2;
                            break;
                        case "3":
                            roomPriceType = 3;
                            break;
                        default:
                            roomPriceType = 0;
                            break;
                    }
                    break;
            }

            RoomPriceModelNew price = new RoomPriceModelNew();
            // The cache key includes the event code. A price stored without an applied event keeps
            // whatever EventCode the service returned.
            price = ROOM_PRICE_LIST.FirstOrDefault(x => x.RoomTypeCode == roomTypeCode && x.Type == roomPriceType && x.CustormTypeCode == customCode && x.CheckInStandCode == checkStandCode && x.EventCode == eventCode);

            if (price != null)
            {
                temppriceModel= price;
            }
            else
            {
                List<RoomPriceModelNew> listPrice = HotelConnect.GetRoomPrice(new string[] { roomTypeCode }, checkInType.ToString(), customType, customCode, checkStandCode, hotelCode).ToList();

                if (listPrice.Count > 0)
                {
                    RoomPriceModelNew _price = listPrice.FirstOrDefault();
                    _price.Type = roomPriceType;
                    _price.CheckInStandCode = checkStandCode;
                    _price.CustormTypeCode = customCode;
                    // Event pricing applies only for check-in type 1 with a non-empty event code,
                    // and only to events in EVENT_MAIN_LIST. _event_pattern and _value must have
                    // values, or .Value throws.
                    if (!string.IsNullOrEmpty(eventCode) && checkInType == 1)
                    {
                        var _event = EVENT_MAIN_LIST.FirstOrDefault(x => x._event_code == eventCode);
                        if (_event != null)
                        {
                            var _price_info = _event.thEventRoomPrice.FirstOrDefault(x => x._room_type_code == roomTypeCode);
                            if (_price_info != null)
                            {
                                _price.EventCode = _price_info._event_code;
                                _price.RoomPrice = GetEventPrice(_price_info._event_pattern.Value, _price.RoomPrice, _price_info._value.Value);
                            }
                        }
                    }
                    ROOM_PRICE_LIST.Add(_price);
                    temppriceModel = _price;
                }
            }
            // When the service returns no rows, this is an empty new model rather than null, and
            // nothing is cached.
            return temppriceModel;
        }

        private decimal GetEventPrice(int patternId, decimal oldprice, decimal zkl)
        {
            decimal _return = 0.00m;
            // Examples with an old price of 200: pattern 1 with 150 gives 150, pattern 2 with 0.8
            // gives 160, pattern 3 with 20 gives 220, and pattern 4 with 20 gives 180. Any other
            // pattern gives 0.
            switch (patternId)
            {
                case 1://total
                    _return = zkl;
                    break;
                case 2://discount
                    _return = oldprice * zkl;
                    break;
                case 3://increase
                    _return = oldprice + zkl;
                    break;
                case 4://decereae
                    _return = oldprice - zkl;
                    break;
                default:
                    break;
            }
            return _return;
        }
    }
}
