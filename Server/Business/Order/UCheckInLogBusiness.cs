/*
 * Records check-in log rows through AreaDb and reads them back as typed, paged TUCheckInLog lists
 * or as raw Hashtable rows from AreaDb.FindRows. Saving strips the id with AreaDb.Without before
 * the insert. Update and delete hand the object over as it is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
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

namespace MELREVIO.Server.Business.User
{
    public partial interface IUCheckInLogBusiness
    {
        bool DeleteUCheckInLog(TUCheckInLog obj);
        List<Hashtable> QueryUCheckInLog(TUCheckInLog obj);
        bool SaveUCheckInLog(TUCheckInLog obj);
        List<TUCheckInLog> SearchUCheckInLog(TUCheckInLog obj, PageUtil pageUtil);
        bool UpdateUCheckInLog(TUCheckInLog obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UCheckInLogBusiness : IUCheckInLogBusiness
    {
        public bool DeleteUCheckInLog(TUCheckInLog obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUCheckInLog(TUCheckInLog obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>Saves a new log row; the id is left to the table, as callers reuse one log object for several rows.</summary>
        public bool SaveUCheckInLog(TUCheckInLog obj)
        {
            return AreaDb.Insert(AreaDb.Without(obj, "id"));
        }

        /// <summary>
        /// Rows come back highest id first, one page at a time as pageUtil sets. When ids grow with
        /// each insert, the newest entries are therefore on the first page.
        /// </summary>
        public List<TUCheckInLog> SearchUCheckInLog(TUCheckInLog obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        public bool UpdateUCheckInLog(TUCheckInLog obj)
        {
            // No column names are passed here, unlike the member and guest updates.
            return AreaDb.Update(obj);
        }
    }
}
