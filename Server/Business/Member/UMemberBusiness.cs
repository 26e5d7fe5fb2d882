/*
 * Writes and reads member rows through AreaDb, with each method a thin call that returns AreaDb's
 * own result. Inserts give back the long from AreaDb.InsertId rather than a success flag, and
 * updates pass the acc_no and hotel_code column names to AreaDb.Update. The overloads taking hotel
 * codes first route the member through AreaDb.WithHotel, then take the same insert or update path
 * as the plain overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUMemberBusiness
    {
        bool DeleteUMember(TUMember obj);
        long SaveUMember(TUMember obj);
        long SaveUMember(TUMember obj, string qlyHotelCode, string hotelCode);
        List<TUMember> SearchUMember(TUMember obj);
        bool UpdateUMember(TUMember obj);
        bool UpdateUMember(TUMember obj, string hotel_Code, string web_HotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMemberBusiness : IUMemberBusiness
    {
        public bool DeleteUMember(TUMember obj)
        {
            return AreaDb.Delete(obj);
        }

        public long SaveUMember(TUMember obj)
        {
            return AreaDb.InsertId(obj);
        }

        /// <summary>
        /// hotelCode goes to AreaDb.WithHotel, and the member that call returns is what
        /// AreaDb.InsertId writes and numbers.
        /// </summary>
        public long SaveUMember(TUMember obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.InsertId(AreaDb.WithHotel(obj, hotelCode));
        }

        /// <summary>Members matching the set fields; a partner's transaction (Source, Thirdmoney, Thirdorder, Thirdscore) does not filter.</summary>
        public List<TUMember> SearchUMember(TUMember obj)
        {
            return AreaDb.Find(AreaDb.Without(obj, "source", "thirdmoney", "thirdorder", "thirdscore"));
        }

        public bool UpdateUMember(TUMember obj)
        {
            return AreaDb.Update(obj, "acc_no", "hotel_code");
        }

        /// <summary>
        /// Here web_HotelCode is the code handed to AreaDb.WithHotel before the update, which uses
        /// the same column names as the plain overload.
        /// </summary>
        public bool UpdateUMember(TUMember obj, string hotel_Code, string web_HotelCode)
        {
            return AreaDb.Update(AreaDb.WithHotel(obj, web_HotelCode), "acc_no", "hotel_code");
        }
    }
}
