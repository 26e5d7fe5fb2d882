/*
 * Exposes loss-and-overflow detail lines through a business contract whose implementation hands
 * each call to AreaDb and returns its result unchanged. Reads yield typed TWLossOverflowDetail
 * objects, while the header reads in WLossOverflowBusiness yield Hashtable rows.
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
    public partial interface IWLossOverflowDetailBusiness
    {
        bool DeleteWLossOverflowDetail(TWLossOverflowDetail obj);
        bool SaveWLossOverflowDetail(TWLossOverflowDetail obj);
        List<TWLossOverflowDetail> SearchWLossOverflowDetail(TWLossOverflowDetail obj);
        bool UpdateWLossOverflowDetail(TWLossOverflowDetail obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WLossOverflowDetailBusiness : IWLossOverflowDetailBusiness
    {
        public bool DeleteWLossOverflowDetail(TWLossOverflowDetail obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// Insert's bool is returned as is, and no generated id comes back from this call.
        /// </summary>
        public bool SaveWLossOverflowDetail(TWLossOverflowDetail obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Returns AreaDb.Find's list directly, with no extra filtering or ordering applied here.
        /// </summary>
        public List<TWLossOverflowDetail> SearchWLossOverflowDetail(TWLossOverflowDetail obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// obj is not checked, so whatever it holds, null included, reaches AreaDb.Update.
        /// </summary>
        public bool UpdateWLossOverflowDetail(TWLossOverflowDetail obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
