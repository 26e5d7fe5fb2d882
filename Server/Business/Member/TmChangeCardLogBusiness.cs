/*
 * Records and lists card-change log entries through AreaDb: saving inserts the entry unchanged and
 * returns the insert's success flag, and searching returns the entries that match the fields set
 * on an example. No update or delete exists, so entries stay as written.
 */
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
    public partial interface ITmChangeCardLogBusiness
    {
        bool SaveTMChangeCardLog(TMChangeCardLog obj);
        List<TMChangeCardLog> SearchTMChangeCardLog(TMChangeCardLog obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TmChangeCardLogBusiness : ITmChangeCardLogBusiness
    {
        /// <summary>
        /// Inserts the entry as given; no field is filled or checked here.
        /// </summary>
        public bool SaveTMChangeCardLog(TMChangeCardLog obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMChangeCardLog> SearchTMChangeCardLog(TMChangeCardLog obj)
        {
            return AreaDb.Find(obj);
        }
    }
}
