/*
 * Keeps store value modes through AreaDb. Saving uses InsertId and returns the new mode's id,
 * because amount present rules point at a mode through store_value_mode_id, so a mode must be
 * saved before its rules. Update, delete and search by example pass the record straight to AreaDb.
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
    public partial interface ITMStoreValueModeBusiness
    {
        bool DeleteTMStoreValueMode(TMStoreValueMode obj);
        long SaveTMStoreValueMode(TMStoreValueMode obj);
        List<TMStoreValueMode> SearchTMStoreValueMode(TMStoreValueMode obj);
        bool UpdateTMStoreValueMode(TMStoreValueMode obj);
    }
}

namespace MELREVIO.Server.Business.Member.Impl
{
    public partial class TMStoreValueModeBusiness : ITMStoreValueModeBusiness
    {
        public bool DeleteTMStoreValueMode(TMStoreValueMode obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// The returned id is what a new amount present rule puts in store_value_mode_id.
        /// </summary>
        public long SaveTMStoreValueMode(TMStoreValueMode obj)
        {
            return AreaDb.InsertId(obj);
        }

        public List<TMStoreValueMode> SearchTMStoreValueMode(TMStoreValueMode obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateTMStoreValueMode(TMStoreValueMode obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
