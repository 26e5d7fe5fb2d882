/*
 * Exposes loss-and-overflow headers through a business contract whose implementation forwards each
 * call to AreaDb and returns its result unchanged. Both reads come back as Hashtable rows, not
 * typed objects.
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
    public partial interface IWLossOverflowBusiness
    {
        bool DeleteWLossOverflow(TWLossOverflow obj);
        List<Hashtable> QueryWLossOverflow(TWLossOverflow obj);
        bool SaveWLossOverflow(TWLossOverflow obj);
        List<Hashtable> SearchWLossOverflow(TWLossOverflow obj);
        bool UpdateWLossOverflow(TWLossOverflow obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WLossOverflowBusiness : IWLossOverflowBusiness
    {
        public bool DeleteWLossOverflow(TWLossOverflow obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Makes the same FindRows call as SearchWLossOverflow, so the two methods return the same
        /// rows for the same obj; keep them in step if one is changed.
        /// </summary>
        public List<Hashtable> QueryWLossOverflow(TWLossOverflow obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveWLossOverflow(TWLossOverflow obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<Hashtable> SearchWLossOverflow(TWLossOverflow obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>
        /// Uses the one-argument AreaDb.Update, unlike the goods-out header update, which also
        /// passes out_code and hotel_code.
        /// </summary>
        public bool UpdateWLossOverflow(TWLossOverflow obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
