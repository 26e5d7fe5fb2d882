using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Member;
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

namespace MELREVIO.Server.Business.Member
{
    public partial interface ITMActivitiesBusiness
    {
        bool DeleteTMActivities(TMActivities obj);
        List<Hashtable> QueryTMActivities(TMActivities obj);
        long SaveTMActivities(TMActivities obj);
        List<TMActivities> SearchTMActivities(TMActivities obj);
        bool UpdateTMActivities(TMActivities obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMActivitiesBusiness : ITMActivitiesBusiness
    {
        public bool DeleteTMActivities(TMActivities obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryTMActivities(TMActivities obj)
        {
            return AreaDb.FindRows(obj);
        }

        public long SaveTMActivities(TMActivities obj)
        {
            return AreaDb.InsertId(obj);
        }

        public List<TMActivities> SearchTMActivities(TMActivities obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMActivities(TMActivities obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
