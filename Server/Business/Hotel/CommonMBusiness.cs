/*
 * Maps a statement name to a query and returns one page of its rows. Each event statement runs
 * twice: once with a null page to count every match, and once with the page to get the rows it
 * returns. The hotel statement is handed whole to AreaDb.Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Paged queries named by their statement ("Map.Statement"), as the services ask for them.</summary>
    public class CommonMBusiness
    {
        /// <summary>One page of the statement's rows; the page's total count is set.</summary>
        public IList<T> QueryObjectPage<T>(T obj, string statement, ref PageUtil pageUtil) where T : new()
        {
            object example = obj;
            IList<T> all;
            IList<T> page;
            // An unknown name throws ArgumentException rather than returning an empty list.
            switch (statement)
            {
                case "THEventMainMap.SelectTHEventMainByEventPoint":
                    // Both calls take the same example, so the count and the page come from one
                    // filter.
                    all = (IList<T>)(object)Events.SelectByEventPoint((THEventMain)example, null);
                    page = (IList<T>)(object)Events.SelectByEventPoint((THEventMain)example, pageUtil);
                    break;
                case "THEventMainMap.SelectTHEventMainByEventRoom":
                    all = (IList<T>)(object)Events.SelectByEventRoom((THEventMain)example, null);
                    page = (IList<T>)(object)Events.SelectByEventRoom((THEventMain)example, pageUtil);
                    break;
                case "THHotelMap.SelectTHHotelPage":
                    // This returns before the count step below, so this method never sets the
                    // total for the hotel statement.
                    return AreaDb.Find(obj, pageUtil);
                default:
                    throw new ArgumentException("Unknown statement " + statement);
            }
            // A null page is allowed; the count is then skipped and every row is returned.
            if (pageUtil != null) pageUtil.setTotalCount(all.Count);
            return page;
        }

        /// <summary>
        /// One instance is shared by every call and every instance of this class.
        /// </summary>
        private static readonly HEventMainBusiness Events = new HEventMainBusiness();
    }
}
