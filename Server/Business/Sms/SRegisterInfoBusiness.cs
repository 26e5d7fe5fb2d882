/*
 * Register-info records are saved, searched and deleted through one AreaDb call each, and this
 * type has no update method. Each method returns AreaDb's bool or list unchanged, and the class
 * holds no state.
 */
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
    public partial interface ISRegisterInfoBusiness
    {
        bool DeleteSRegisterInfo(TSRegisterInfo obj);
        bool SaveSRegisterInfo(TSRegisterInfo obj);
        List<TSRegisterInfo> SearchSRegisterInfo(TSRegisterInfo obj);
    }
}

namespace MELREVIO.Server.Business.Sms.Impl
{
    public partial class SRegisterInfoBusiness : ISRegisterInfoBusiness
    {
        public bool DeleteSRegisterInfo(TSRegisterInfo obj)
        {
            // Delete gets the object as it is, with no key column names.
            return AreaDb.Delete(obj);
        }

        public bool SaveSRegisterInfo(TSRegisterInfo obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TSRegisterInfo> SearchSRegisterInfo(TSRegisterInfo obj)
        {
            // The search passes the whole TSRegisterInfo to Find with no column stripped, unlike
            // the price and template searches.
            return AreaDb.Find(obj);
        }
    }
}
