/*
 * Provides search, save, update and delete for TWAllotDetail rows. Each method passes the caller's
 * object to the matching AreaDb call and returns its result unchanged, with no checks of its own.
 * Update passes no key column names, unlike the goods and goods-in updates, which name goods_code
 * or in_code with hotel_code.
 */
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
    public partial interface IWAllotDetailBusiness
    {
        bool DeleteWAllotDetail(TWAllotDetail obj);
        bool SaveWAllotDetail(TWAllotDetail obj);
        List<TWAllotDetail> SearchWAllotDetail(TWAllotDetail obj);
        bool UpdateWAllotDetail(TWAllotDetail obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WAllotDetailBusiness : IWAllotDetailBusiness
    {
        /// <summary>
        /// Whatever fields the caller set on obj go straight to AreaDb.Delete.
        /// </summary>
        public bool DeleteWAllotDetail(TWAllotDetail obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWAllotDetail(TWAllotDetail obj)
        {
            // Insert receives obj as is; no defaults are filled in here.
            return AreaDb.Insert(obj);
        }

        public List<TWAllotDetail> SearchWAllotDetail(TWAllotDetail obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Only obj goes to AreaDb.Update, without named key columns.
        /// </summary>
        public bool UpdateWAllotDetail(TWAllotDetail obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
