using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Depot;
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

namespace MELREVIO.Server.Business.Depot
{
    public partial interface IWGoodsInBusiness
    {
        bool DeleteWGoodsIn(TWGoodsIn obj);
        List<Hashtable> QueryWGoodsIn(TWGoodsIn obj);
        bool SaveWGoodsIn(TWGoodsIn obj);
        List<Hashtable> SearchWGoodsIn(TWGoodsIn obj);
        bool UpdateWGoodsIn(TWGoodsIn obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WGoodsInBusiness : IWGoodsInBusiness
    {
        public bool DeleteWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<Hashtable> SearchWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool UpdateWGoodsIn(TWGoodsIn obj)
        {
            return AreaDb.Update(obj, "in_code", "hotel_code");
        }
    }
}
