/*
 * Room repair plans are stored and read through AreaDb. The two reads build their own SQL on
 * t_r_repair_plan. The row query takes a list of wanted states from Remark, and the typed search
 * excludes the one state given in NotState. Both remove that helper field from the example first,
 * so it is not matched as a column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Room;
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

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRRepairPlanBusiness
    {
        bool DeleteRRepairPlan(TRRepairPlan obj);
        List<Hashtable> QueryRRepairPlan(TRRepairPlan obj);
        bool SaveRRepairPlan(TRRepairPlan obj);
        List<TRRepairPlan> SearchRRepairPlan(TRRepairPlan obj);
        bool UpdateRRepairPlan(TRRepairPlan obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRepairPlanBusiness : IRRepairPlanBusiness
    {
        public bool DeleteRRepairPlan(TRRepairPlan obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Plans matching the set fields; Remark is the list of states asked for ("0,3": not started and in progress).</summary>
        public List<Hashtable> QueryRRepairPlan(TRRepairPlan obj)
        {
            // Remark leaves the example and is used as the list for the In condition on state, so
            // for example "1,2" keeps plans in state 1 or 2. The rows come sorted by id.
            return AreaDb.Rows(new SqlText("select * from t_r_repair_plan where 1=1").Example(AreaDb.Without(obj, "remark")).In("state", obj.Remark).OrderBy("id"));
        }

        public bool SaveRRepairPlan(TRRepairPlan obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Plans matching the set fields, the latest first; NotState keeps those whose state is another one.</summary>
        public List<TRRepairPlan> SearchRRepairPlan(TRRepairPlan obj)
        {
            // The null check keeps plans that have no state. A plain state <> test would drop
            // them, because a comparison with null is never true in SQL.
            var q = new SqlText("select * from t_r_repair_plan where 1=1").Example(AreaDb.Without(obj, "not_state"))
                .And("(state is null or state <> {0})", obj.NotState).OrderBy("id desc");
            return AreaDb.List<TRRepairPlan>(q);
        }

        public bool UpdateRRepairPlan(TRRepairPlan obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
