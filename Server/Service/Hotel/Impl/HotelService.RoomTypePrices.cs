/*
 * Works out the price and breakfast count for each requested room type at check-in and booking.
 * GetRoomPrice loads the room type once per code and switches on check-in type to a helper that
 * fills the shared RoomPriceModelNew in place; the full-day helper switches again on customer
 * type. Each helper first tries a plan row or a customer price row, then falls back to the
 * matching price on the room type, so a missing plan still yields a price. Breakfast starts at
 * "0", and only a found plan or member price row changes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel.BO;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务接口：入住、预订时按房型取房价与早餐数。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>
        /// 房型价格：钟点房（2）取钟点方案价，特殊房价（3）取特殊方案价，免费房（4）为 0；
        /// 全日房按客源取价：会员（1，customCode 为会员类型）、协议单位（2）、中介（3），其余为散客。
        /// 找不到价格方案时取房型上的对应价格。
        /// </summary>
        public List<RoomPriceModelNew> GetRoomPrice(List<string> roomTypeCodes, string checkInType, string customType, string customCode, string checkStandCode, string hotelCode)
        {
            List<RoomPriceModelNew> list = new List<RoomPriceModelNew>();
            // A null list yields an empty result; otherwise one entry comes back per input code,
            // in input order, duplicates included.
            if (roomTypeCodes == null)
            {
                return list;
            }
            foreach (string roomTypeCode in roomTypeCodes)
            {
                // The room type is null when the code is unknown for this hotel; every helper
                // checks for that before it uses a fallback price.
                TRRoomType roomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = roomTypeCode }).FirstOrDefault();
                RoomPriceModelNew price = new RoomPriceModelNew
                {
                    RoomTypeCode = roomTypeCode,
                    CheckInStandCode = checkStandCode,
                    CustormTypeCode = customCode,
                    BreakFastNum = "0"
                };
                // Any check-in type other than 2, 3 or 4, null included, is priced as a full-day
                // room by customer source.
                switch (checkInType)
                {
                    case "2":
                        SetHourRoomPrice(price, roomType, checkStandCode, hotelCode);
                        break;
                    case "3":
                        SetSpecialRoomPrice(price, roomType, checkStandCode, hotelCode);
                        break;
                    case "4":
                        price.RoomPrice = 0;
                        break;
                    default:
                        SetCustomRoomPrice(price, roomType, customType, customCode, hotelCode);
                        break;
                }
                list.Add(price);
            }
            return list;
        }

        private static void SetHourRoomPrice(RoomPriceModelNew price, TRRoomType roomType, string checkStandCode, string hotelCode)
        {
            TRHourRoomPrice hourPrice = BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice { ZCode = checkStandCode, HotelCode = hotelCode, RoomCode = price.RoomTypeCode }).FirstOrDefault();
            if (hourPrice != null)
            {
                // StartPrice wins over Price, and the room type's HoursPrice is not used once a
                // row exists; when both are null the price is 0.
                price.RoomPrice = (hourPrice.StartPrice ?? hourPrice.Price).GetValueOrDefault();
            }
            else if (roomType != null)
            {
                price.RoomPrice = roomType.HoursPrice.GetValueOrDefault();
            }
            // The breakfast count comes from the hourly plan itself, matched by plan code and
            // hotel only, not by room type.
            TRHourRoom hourRoom = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom { ZCode = checkStandCode, HotelCode = hotelCode }).FirstOrDefault();
            if (hourRoom != null && hourRoom.BreakfastNum != null)
            {
                price.BreakFastNum = hourRoom.BreakfastNum.ToString();
            }
        }

        private static void SetSpecialRoomPrice(RoomPriceModelNew price, TRRoomType roomType, string checkStandCode, string hotelCode)
        {
            TRSpecialRoomPrice specialPrice = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { PlanCode = checkStandCode, HotelCode = hotelCode, RoomCode = price.RoomTypeCode }).FirstOrDefault();
            if (specialPrice != null)
            {
                // FullPrice wins over StartPrice: FullPrice null and StartPrice 168 gives 168, and
                // both null gives 0.
                price.RoomPrice = (specialPrice.FullPrice ?? specialPrice.StartPrice).GetValueOrDefault();
            }
            else if (roomType != null)
            {
                // Without a special price row, the room type's IndividualPrice is used, the same
                // price the walk-in branch falls back to.
                price.RoomPrice = roomType.IndividualPrice.GetValueOrDefault();
            }
            TRSpecialRoom specialRoom = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom { PlanCode = checkStandCode, HotelCode = hotelCode }).FirstOrDefault();
            // An empty breakfast string counts as missing and leaves the default "0".
            if (specialRoom != null && !string.IsNullOrEmpty(specialRoom.BreakfastNum))
            {
                price.BreakFastNum = specialRoom.BreakfastNum;
            }
        }

        private static void SetCustomRoomPrice(RoomPriceModelNew price, TRRoomType roomType, string customType, string customCode, string hotelCode)
        {
            switch (customType)
            {
                case "1":
                    // For members, customCode is the member type code, and the room type's
                    // MembersPrice is the fallback.
                    SetMemberTypeRoomPrice(price, customCode, hotelCode, roomType == null ? null : roomType.MembersPrice);
                    break;
                case "2":
                    TUProtocolPrice protocolPrice = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(new TUProtocolPrice { ArchivesNo = customCode, HotelCode = hotelCode, RoomTypeCode = price.RoomTypeCode }).FirstOrDefault();
                    // customCode is matched as the protocol unit's ArchivesNo; with no row the
                    // room type's AgreementPrice applies, and the price is 0 when the room type is
                    // missing too.
                    price.RoomPrice = (protocolPrice != null ? protocolPrice.Price : roomType == null ? null : roomType.AgreementPrice).GetValueOrDefault();
                    break;
                case "3":
                    TUMedRakeBack mediPrice = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(new TUMedRakeBack { MediCode = customCode, HotelCode = hotelCode, RoomTypeCode = price.RoomTypeCode }).FirstOrDefault();
                    // customCode is matched as MediCode; with no row the room type's
                    // MediationPrice applies, and the price is 0 when the room type is missing
                    // too.
                    price.RoomPrice = (mediPrice != null ? mediPrice.RoomPrice : roomType == null ? null : roomType.MediationPrice).GetValueOrDefault();
                    break;
                default:
                    // Walk-ins, a null customType included, are priced as the member type flagged
                    // SystemDefault "0", with the room type's IndividualPrice as the fallback.
                    TUMemberType walkIn = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { SystemDefault = "0" }).FirstOrDefault();
                    SetMemberTypeRoomPrice(price, walkIn == null ? null : walkIn.TypeCode, hotelCode, roomType == null ? null : roomType.IndividualPrice);
                    break;
            }
        }

        /// <summary>
        /// 会员类型（散客取系统默认类型）的房价表：有该房型的价格行取其折扣价与早餐数，否则取房型价。
        /// </summary>
        private static void SetMemberTypeRoomPrice(RoomPriceModelNew price, string typeCode, string hotelCode, decimal? roomTypePrice)
        {
            // A null or empty type code skips the query, so the room type price is used directly.
            TURoomPrice uRoomPrice = string.IsNullOrEmpty(typeCode) ? null
                : BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice { TypeCode = typeCode, HotelCode = hotelCode, RoomtypeCode = price.RoomTypeCode }).FirstOrDefault();
            if (uRoomPrice != null)
            {
                // A found row is final even when its DiscountPrice is null: the price then becomes
                // 0, not the room type price.
                price.RoomPrice = uRoomPrice.DiscountPrice.GetValueOrDefault();
                if (uRoomPrice.BreakfastNum != null)
                {
                    price.BreakFastNum = uRoomPrice.BreakfastNum.ToString();
                }
            }
            else
            {
                price.RoomPrice = roomTypePrice.GetValueOrDefault();
            }
        }
    }
}
