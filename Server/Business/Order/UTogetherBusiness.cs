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
    public partial interface IUTogetherBusiness
    {
        bool DeleteUTogether(TUTogether obj);
        List<Hashtable> QueryUTogether(TUTogether obj);
        bool SaveUTogether(TUTogether obj);
        List<TUTogether> SearchUTogether(TUTogether obj);
        bool UpdateUTogether(TUTogether obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UTogetherBusiness : IUTogetherBusiness
    {
        public bool DeleteUTogether(TUTogether obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryUTogether(TUTogether obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveUTogether(TUTogether obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUTogether> SearchUTogether(TUTogether obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUTogether(TUTogether obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
