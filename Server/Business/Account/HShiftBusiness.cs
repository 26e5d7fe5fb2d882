using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Shifts (t_h_shift): the open shift of a hotel has Whether 0; handing over closes it and opens the next.</summary>
    public class HShiftBusiness : IHShiftBusiness
    {
        public List<THShift> SearchHShift(THShift obj)
        {
            return SearchHShift(obj, null);
        }

        /// <summary>Matching shifts started on the days from WhereBeginTime to WhereEndTime, newest first; one page of them when a page is given.</summary>
        public List<THShift> SearchHShift(THShift obj, PageUtil pageUtil)
        {
            var q = new SqlText("select * from t_h_shift where 1=1").Example(obj)
                .And("date(starttime) >= date({0})", obj.WhereBeginTime).And("date(starttime) <= date({0})", obj.WhereEndTime);
            return AreaDb.List<THShift>(q.OrderBy("id desc"), pageUtil);
        }

        public IList<Hashtable> QueryHShift(THShift obj)
        {
            return AreaDb.FindRows(obj, null, "id desc");
        }

        public bool SaveHShift(THShift obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHShift(THShift obj)
        {
            return AreaDb.Update(obj, "no", "hotelcode");
        }

        public bool DeleteHShift(THShift obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>The hotel's shifts that were open at some time between Starttime and Endtime (either may be left out).</summary>
        public List<THShift> SelectHShiftByTime(THShift obj)
        {
            var q = new SqlText("select * from t_h_shift where 1=1")
                .And("hotelcode = {0}", obj.Hotelcode)
                .And("(endtime is null or endtime >= {0})", AccSql.OrNull(obj.Starttime))
                .And("starttime <= {0}", AccSql.OrNull(obj.Endtime) ?? AccSql.OrNull(obj.Starttime));
            return AreaDb.List<THShift>(q.OrderBy("starttime"));
        }
    }
}
