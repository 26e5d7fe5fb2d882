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
    public partial interface IUOrderRelaBusiness
    {
        List<Hashtable> QueryUOrderRela(TUOrderRela obj);
        List<Hashtable> QueryUOrderRela(TUOrderRela obj, PageUtil pageUtil);
        bool SaveUOrderRela(TUOrderRela obj);
        bool SaveUOrderRela(TUOrderRela obj, string qlyHotelCode, string hotelCode);
        List<TUOrderRela> SearchUOrderRela(TUOrderRela obj);
        bool UpdateUOrderRela(TUOrderRela obj);
        bool UpdateUOrderRela(TUOrderRela obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UOrderRelaBusiness : IUOrderRelaBusiness
    {
        public List<Hashtable> QueryUOrderRela(TUOrderRela obj)
        {
            return QueryUOrderRela(obj, null);
        }

        /// <summary>
        /// Relation rows with their order's columns and room type title (the relation's own win on a shared name; the
        /// name and room are the order's when the relation has none, in the filters too); a checked-out order's columns
        /// come from its history order.
        /// </summary>
        public List<Hashtable> QueryUOrderRela(TUOrderRela obj, PageUtil pageUtil)
        {
            var q = new SqlText("select o.*, r.*, ifnull(r.name, o.name) as name, t.room_type_title from t_u_order_rela r left join t_u_order o on o.order_no = r.order_no"
                    + " left join t_r_room_type t on t.room_type_code = o.room_type_code and t.hotel_code = o.hotelcode where 1=1")
                .Example(Unselected(obj), "r")
                .And("ifnull(r.name, o.name) = {0}", obj.Name)
                .And("ifnull(r.roomn, o.room_no) = {0}", obj.Roomn).OrderBy("r.id");
            return AreaDb.Rows(Selected(obj, q), pageUtil).Select(WithOrder).ToList();
        }

        public bool SaveUOrderRela(TUOrderRela obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool SaveUOrderRela(TUOrderRela obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Insert(AreaDb.WithHotel(obj, hotelCode));
        }

        public List<TUOrderRela> SearchUOrderRela(TUOrderRela obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>A whole relation row (as searched, with its order number) is written with its group mark even when cleared.</summary>
        public bool UpdateUOrderRela(TUOrderRela obj)
        {
            var keys = new List<string> { "order_no", "hotelcode" };
            if (obj.OrderNo != null)
            {
                keys.Add("=group_mark");
            }
            // A relation reopened as unsettled (InvoicState "1") has its checkout time, shift and creator cleared.
            if (obj.InvoicState == "1")
            {
                keys.AddRange(new[] { "=invoic_time", "=invoic_shift", "=invoic_creater" });
            }
            return AreaDb.Update(obj, keys.ToArray());
        }

        public bool UpdateUOrderRela(TUOrderRela obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Update(AreaDb.WithHotel(obj, hotelCode), "order_no", "hotelcode");
        }
    }
}
