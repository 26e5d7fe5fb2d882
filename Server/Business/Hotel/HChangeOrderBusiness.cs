/*
 * Lists, counts and inserts change-order records, delegating every call to AreaDb with the example
 * as the filter.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Change-order records (t_h_change_order); CreateTime1/CreateTime2 range over create time.</summary>
    public class HChangeOrderBusiness
    {
        public List<THChangeOrder> SearchHChangeOrder(THChangeOrder obj, PageUtil pageUtil)
        {
            // Returns the newest first by createtime; the backticks quote the column name.
            return AreaDb.Find(obj, pageUtil, "`createtime` desc");
        }

        public int CountHChangeOrder(THChangeOrder obj)
        {
            // Counts with the same example filter, for example to give the total behind a paged
            // search.
            return AreaDb.Count(obj);
        }

        public bool SaveHChangeOrder(THChangeOrder obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
