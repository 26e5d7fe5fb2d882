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
    public partial interface IUGuestsGoodsManagementBusiness
    {
        bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
        bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
        List<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement obj, PageUtil pageUtil);
        bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UGuestsGoodsManagementBusiness : IUGuestsGoodsManagementBusiness
    {
        public bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        public bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
