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
    public partial interface IUOrderBusiness
    {
        bool DeleteUOrder(TUOrder obj, string qlyHotelCode, string hotelCode);
        List<Hashtable> QueryUOrder(TUOrder obj);
        List<Hashtable> QueryUOrder(TUOrder obj, PageUtil pageUtil);
        bool SaveUOrder(TUOrder obj);
        bool SaveUOrder(TUOrder obj, string qlyHotelCode, string hotelCode);
        List<TUOrder> SearchUOrder(TUOrder obj);
        bool UpdateUOrder(TUOrder obj);
        bool UpdateUOrder(TUOrder obj, string qlyHotelCode, string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UOrderBusiness : IUOrderBusiness
    {
        public bool DeleteUOrder(TUOrder obj, string qlyHotelCode, string hotelCode)
        {
            // An order given by its number is deleted by that number: the other fields a checkout passes are the request's.
            if (AreaDb.IsSet(obj.OrderNo))
                return AreaDb.Delete(AreaDb.WithHotel(new TUOrder { OrderNo = obj.OrderNo }, hotelCode));
            return AreaDb.Delete(AreaDb.WithHotel(obj, hotelCode));
        }

        /// <summary>The name of the standard of an order (alias o): its hourly or special plan's, else its day standard's.</summary>
        internal const string StandardName = "case o.standard_type when 2 then (select h.z_name from t_r_hour_room h where h.z_code = o.standard limit 1)"
            + " when 3 then (select p.planname from t_r_special_room p where p.plan_code = o.standard limit 1)"
            + " else (select s.standard_name from t_h_standard s where s.standard_code = o.standard limit 1) end";

        public List<Hashtable> QueryUOrder(TUOrder obj)
        {
            return QueryUOrder(obj, null);
        }

        /// <summary>
        /// Orders matching the example, each with its relation row's relation code, group and main marks (a relation
        /// code and InState1, the relation row's state, filter on the relation; InState2 "#" is no second state), its room type's
        /// title, its standard's name (day, hourly or special plan) and its company's (uname) and agency's (medi_name) names.
        /// </summary>
        public List<Hashtable> QueryUOrder(TUOrder obj, PageUtil pageUtil)
        {
            var q = new SqlText("select o.*, r.rela_code, r.group_mark, r.main_mark,"
                    + " (select t.room_type_title from t_r_room_type t where t.room_type_code = o.room_type_code and t.hotel_code = o.hotelcode limit 1) as room_type_title,"
                    + " " + StandardName + " as standard_name,"
                    + " (select u.name from t_u_protocol_unit u where u.archives_no = o.unit_acc_no limit 1) as uname,"
                    + " (select m.medi_name from t_u_medi m where m.medi_code = o.medi_code limit 1) as medi_name"
                    + " from t_u_order o left join t_u_order_rela r on r.order_no = o.order_no where 1=1")
                .Example(AreaDb.Without(obj, "rela_code", "in_state1", "in_state2"), "o").And("r.rela_code = {0}", obj.RelaCode).And("r.in_state = {0}", obj.InState1).OrderBy("o.id");
            return AreaDb.Rows(q, pageUtil);
        }

        public bool SaveUOrder(TUOrder obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool SaveUOrder(TUOrder obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Insert(AreaDb.WithHotel(obj, hotelCode));
        }

        /// <summary>Orders matching the example; a relation code finds the orders of that relation (t_u_order_rela).</summary>
        public List<TUOrder> SearchUOrder(TUOrder obj)
        {
            if (string.IsNullOrEmpty(obj.RelaCode)) return AreaDb.Find(obj);
            var q = new SqlText("select o.* from t_u_order o where 1=1").Example(AreaDb.Without(obj, "rela_code"), "o")
                .And("o.order_no in (select r.order_no from t_u_order_rela r where r.rela_code = {0})", obj.RelaCode);
            return AreaDb.List<TUOrder>(q.OrderBy("o.id"));
        }

        public bool UpdateUOrder(TUOrder obj)
        {
            return AreaDb.Update(obj, "order_no", "hotelcode");
        }

        public bool UpdateUOrder(TUOrder obj, string qlyHotelCode, string hotelCode)
        {
            return AreaDb.Update(AreaDb.WithHotel(obj, hotelCode), "order_no", "hotelcode");
        }
    }
}
