/*
 * Records and lists point log entries through AreaDb. Saving inserts the entry as given and
 * returns the insert's success flag; searching returns the entries that match an example entry. No
 * update or delete exists, so entries stay as written.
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
    public partial interface IMPointLogBusiness
    {
        bool SaveMPointLog(TMPointLog obj);
        List<TMPointLog> SearchMPointLog(TMPointLog obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class MPointLogBusiness : IMPointLogBusiness
    {
        /// <summary>
        /// No field is filled or checked before the insert.
        /// </summary>
        public bool SaveMPointLog(TMPointLog obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMPointLog> SearchMPointLog(TMPointLog obj)
        {
            return AreaDb.Find(obj);
        }
    }
}
