using System;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Hotel-code kinds set up for a new hotel.</summary>
    public class HSysHzBusiness
    {
        /// <summary>The hotel's code kinds as rows (hotelcode, hotelcodetype, …).</summary>
        public IList<Hashtable> SearchInit(THSysHz obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>Adds a code kind for a hotel (a row of t_h_sys_hz).</summary>
        public bool SaveInint(Inint obj)
        {
            var q = new SqlText("insert into t_h_sys_hz (hotelcode, hotelcodetype) values").Add("({0}, {1})", obj.Hotelcode, obj.Hotelcodetype);
            return AreaDb.Execute(q) > 0;
        }
    }
}
