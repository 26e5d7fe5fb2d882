/*
 * Exposes store-allotment records through a business contract whose implementation forwards each
 * call to AreaDb and returns its result unchanged. Reads are offered both as Hashtable rows and as
 * typed TWStoreAllot objects.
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
    public partial interface IWStoreAllotBusiness
    {
        bool DeleteWStoreAllot(TWStoreAllot obj);
        List<Hashtable> QueryWStoreAllot(TWStoreAllot obj);
        bool SaveWStoreAllot(TWStoreAllot obj);
        List<TWStoreAllot> SearchWStoreAllot(TWStoreAllot obj);
        bool UpdateWStoreAllot(TWStoreAllot obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WStoreAllotBusiness : IWStoreAllotBusiness
    {
        public bool DeleteWStoreAllot(TWStoreAllot obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Returns Hashtable rows from FindRows; SearchWStoreAllot returns the same lookup as typed
        /// objects, through Find.
        /// </summary>
        public List<Hashtable> QueryWStoreAllot(TWStoreAllot obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>
        /// Nothing here checks obj before Insert, so whether a duplicate or incomplete record is
        /// refused is decided by AreaDb.
        /// </summary>
        public bool SaveWStoreAllot(TWStoreAllot obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TWStoreAllot> SearchWStoreAllot(TWStoreAllot obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// The result is AreaDb.Update's bool, passed back as is.
        /// </summary>
        public bool UpdateWStoreAllot(TWStoreAllot obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
