/*
 * SMS queue records are saved, updated and deleted through one AreaDb call each. The search builds
 * an SqlText query from the example object plus a createtime range. It is the only method that
 * shapes its own SQL: it orders by id, newest id first, and hands the query and pageUtil to
 * AreaDb.List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Sms;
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

namespace MELREVIO.Server.Business.Sms
{
    public partial interface ISQueueBusiness
    {
        bool DeleteSQueue(TSQueue obj);
        bool SaveSQueue(TSQueue obj);
        List<TSQueue> SearchSQueue(TSQueue obj, PageUtil pageUtil);
        bool UpdateSQueue(TSQueue obj);
    }
}

namespace MELREVIO.Server.Business.Sms.Impl
{
    public partial class SQueueBusiness : ISQueueBusiness
    {
        public bool DeleteSQueue(TSQueue obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveSQueue(TSQueue obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Queued messages matching the example and sent (created) from WhereBegintime to WhereEndtime (a date includes its whole day).</summary>
        public List<TSQueue> SearchSQueue(TSQueue obj, PageUtil pageUtil)
        {
            DateTime? end = obj.WhereEndtime;
            // For an end with no time part, the bound becomes the next midnight, so createtime <
            // D+1 00:00 keeps all of day D. For an end of 10:30:00, the bound becomes 10:30:01,
            // which keeps all of that second. A null end is passed on as null, and the object cast
            // lets both branches share one type.
            var q = new SqlText("select * from t_s_queue where 1=1").Example(obj)
                .And("createtime >= {0}", obj.WhereBegintime)
                .And("createtime < {0}", end == null ? (object)null : end.Value.TimeOfDay == TimeSpan.Zero ? end.Value.AddDays(1) : end.Value.AddSeconds(1));
            return AreaDb.List<TSQueue>(q.OrderBy("id desc"), pageUtil);
        }

        public bool UpdateSQueue(TSQueue obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
