/*
 * Deletes, inserts and updates team records straight through AreaDb. The search instead runs the
 * query built by TeamQuery, sorted by t.id.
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
    public partial interface IUTeamBusiness
    {
        bool DeleteUTeam(TUTeam obj);
        bool SaveUTeam(TUTeam obj);
        List<TUTeam> SearchUTeam(TUTeam obj);
        bool UpdateUTeam(TUTeam obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UTeamBusiness : IUTeamBusiness
    {
        public bool DeleteUTeam(TUTeam obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveUTeam(TUTeam obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUTeam> SearchUTeam(TUTeam obj)
        {
            // Ordering on t.id requires the query from TeamQuery to give its table the alias t.
            return AreaDb.List<TUTeam>(TeamQuery(obj).OrderBy("t.id"));
        }

        public bool UpdateUTeam(TUTeam obj)
        {
            return AreaDb.Update(obj, "rela_code", "hotelcode");
        }
    }
}
