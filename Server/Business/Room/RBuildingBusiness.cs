/*
 * Deletes, saves, searches and updates building records straight through AreaDb, one call per
 * method, with each result returned unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Room;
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

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRBuildingBusiness
    {
        bool DeleteRBuilding(TRBuilding obj);
        List<Hashtable> QueryRBuilding(TRBuilding obj);
        bool SaveRBuilding(TRBuilding obj);
        List<TRBuilding> SearchRBuilding(TRBuilding obj);
        bool UpdateRBuilding(TRBuilding obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RBuildingBusiness : IRBuildingBusiness
    {
        public bool DeleteRBuilding(TRBuilding obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<Hashtable> QueryRBuilding(TRBuilding obj)
        {
            // QueryRBuilding and SearchRBuilding take the same example. The first returns
            // Hashtable rows via AreaDb.FindRows, the second TRBuilding objects via AreaDb.Find.
            return AreaDb.FindRows(obj);
        }

        public bool SaveRBuilding(TRBuilding obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TRBuilding> SearchRBuilding(TRBuilding obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateRBuilding(TRBuilding obj)
        {
            // No column names are passed to AreaDb.Update here.
            return AreaDb.Update(obj);
        }
    }
}
