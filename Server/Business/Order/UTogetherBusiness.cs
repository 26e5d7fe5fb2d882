/*
 * Companions of a check-in live in two tables. t_u_together holds full rows, while
 * t_u_together_new holds a guest archive number whose personal data sits in t_u_guest. Searches
 * read both through one union that maps the second shape onto the first, and delete tries the
 * first table before the second. Save and update hand the record straight to AreaDb.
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
    public partial interface IUTogetherBusiness
    {
        bool DeleteUTogether(TUTogether obj);
        List<Hashtable> QueryUTogether(TUTogether obj);
        bool SaveUTogether(TUTogether obj);
        List<TUTogether> SearchUTogether(TUTogether obj);
        bool UpdateUTogether(TUTogether obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UTogetherBusiness : IUTogetherBusiness
    {
        /// <summary>
        /// Companions as t_u_together rows: those saved there, and those registered by guest archive
        /// (t_u_together_new with the guest's data; its order number as checkinno, its id as id).
        /// </summary>
        private static SqlText Together(TUTogether obj)
        {
            // Both halves of the union must list the same columns in the same order. The left join
            // keeps a t_u_together_new row that has no guest archive, with its personal fields
            // null. The example is applied on the outer alias t, so filters act on the merged rows
            // from both sources.
            return new SqlText("select * from (select id, address, birthday, checkinno, create_time, cred_type_code, email, hotel_code, idnumber, mobile, name, nation, photo, remark, roomcode, sex from t_u_together"
                    + " union all select n.id, g.address, g.birthday, coalesce(n.order_no, n.check_in_no), n.create_time, g.cert_type, g.email, n.hotel_code, g.cert_no, g.mobile, g.name, g.nation, g.photo, n.remark, n.room_no, g.sex"
                    + " from t_u_together_new n left join t_u_guest g on g.archives_no = n.archives_no) t where 1=1")
                .Example(obj, "t").OrderBy("t.create_time, t.id");
        }

        /// <summary>Deletes a companion by id (with its check-in number) from whichever table holds it.</summary>
        public bool DeleteUTogether(TUTogether obj)
        {
            // With no id there is no row to target in either table, so the record goes to
            // AreaDb.Delete as it is.
            if (obj.Id == null)
                return AreaDb.Delete(obj);
            // The check-in number is matched as well as the id. A row removed from t_u_together
            // ends the delete there.
            if (AreaDb.Execute(new SqlText("delete from t_u_together where id = {0}", obj.Id).And("checkinno = {0}", obj.CheckInNo)) > 0)
                return true;
            // The fallback matches on the same coalesce that the union exposes as checkinno. The
            // method returns true whether or not this delete removed a row.
            AreaDb.Execute(new SqlText("delete from t_u_together_new where id = {0}", obj.Id).And("coalesce(order_no, check_in_no) = {0}", obj.CheckInNo));
            return true;
        }

        public List<Hashtable> QueryUTogether(TUTogether obj)
        {
            // Returns rows from the same union and order as SearchUTogether, as Hashtables.
            return AreaDb.Rows(Together(obj));
        }

        public bool SaveUTogether(TUTogether obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUTogether> SearchUTogether(TUTogether obj)
        {
            return AreaDb.List<TUTogether>(Together(obj));
        }

        public bool UpdateUTogether(TUTogether obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
