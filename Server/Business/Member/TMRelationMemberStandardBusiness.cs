/*
 * Keeps the links between members and standards through AreaDb: save inserts, update writes the
 * record back, and search returns the links matching an example, each returning AreaDb's result
 * unchanged. No delete is offered, so a link is removed only by changing it through update.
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
    public partial interface ITMRelationMemberStandardBusiness
    {
        bool SaveTMRelationMemberStandard(TMRelationMemberStandard obj);
        List<TMRelationMemberStandard> SearchTMRelationMemberStandard(TMRelationMemberStandard obj);
        bool UpdateTMRelationMemberStandard(TMRelationMemberStandard obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMRelationMemberStandardBusiness : ITMRelationMemberStandardBusiness
    {
        /// <summary>
        /// Inserts the link as given; nothing is filled or checked first.
        /// </summary>
        public bool SaveTMRelationMemberStandard(TMRelationMemberStandard obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TMRelationMemberStandard> SearchTMRelationMemberStandard(TMRelationMemberStandard obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMRelationMemberStandard(TMRelationMemberStandard obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
