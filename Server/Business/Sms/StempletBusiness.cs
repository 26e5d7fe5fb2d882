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

        public List<TSTemplet> SearchSTemplet(TSTemplet obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateSTemplet(TSTemplet obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
