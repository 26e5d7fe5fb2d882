/*
 * SMS templates can be saved, updated and searched, but this type has no delete method. Save and
 * update pass the TSTemplet to AreaDb unchanged. The search builds an SqlText query that matches
 * the other set fields, excludes the given sendtime value and orders the rows by id.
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
    public partial interface IStempletBusiness
    {
        bool SaveSTemplet(TSTemplet obj);
        List<TSTemplet> SearchSTemplet(TSTemplet obj);
        bool UpdateSTemplet(TSTemplet obj);
    }
}

namespace MELREVIO.Server.Business.Sms.Impl
{
    public partial class StempletBusiness : IStempletBusiness
    {
        public bool SaveSTemplet(TSTemplet obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Templates matching the set fields; SendTime 25 (即时发送) asks for the timed ones, sent at an hour 0–23.</summary>
        public List<TSTemplet> SearchSTemplet(TSTemplet obj)
        {
            // Without keeps sendtime out of the Example part, so the only condition on it is the
            // inequality. With SendTime 25, rows stored with 25 drop out and the rest come back in
            // ascending id order.
            return AreaDb.List<TSTemplet>(new SqlText("select * from t_s_templet where 1=1").Example(AreaDb.Without(obj, "sendtime")).And("sendtime <> {0}", obj.SendTime).OrderBy("id"));
        }

        public bool UpdateSTemplet(TSTemplet obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
