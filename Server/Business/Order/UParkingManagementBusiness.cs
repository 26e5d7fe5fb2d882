/*
 * Parking records (TUParkingManagement) are deleted, saved, searched and updated by handing the
 * caller's object to the matching AreaDb call. These plain wrappers keep no state. The date-ranged
 * paging, renewal update and guest lookup in the same class add SqlText conditions or column names
 * on top of the same AreaDb calls.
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
    public partial interface IUParkingManagementBusiness
    {
        bool DeleteParkingManagement(TUParkingManagement obj);
        bool SaveParkingManagement(TUParkingManagement obj);
        List<TUParkingManagement> SearchParkingManagement(TUParkingManagement obj);
        bool UpdateParkingManagement(TUParkingManagement obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UParkingManagementBusiness : IUParkingManagementBusiness
    {
        public bool DeleteParkingManagement(TUParkingManagement obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveParkingManagement(TUParkingManagement obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUParkingManagement> SearchParkingManagement(TUParkingManagement obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateParkingManagement(TUParkingManagement obj)
        {
            // Unlike UpdateParkingManagementByReNew, this update passes no column names to
            // AreaDb.Update.
            return AreaDb.Update(obj);
        }
    }
}
