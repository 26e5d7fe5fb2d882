/*
 * Exposes unit account records through a business contract whose implementation forwards each call
 * to AreaDb and returns its result unchanged; reads yield typed TWUnitAccount objects.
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
    public partial interface IWUnitAccountBusiness
    {
        bool DeleteWUnitAccount(TWUnitAccount obj);
        bool SaveWUnitAccount(TWUnitAccount obj);
        List<TWUnitAccount> SearchWUnitAccount(TWUnitAccount obj);
        bool UpdateWUnitAccount(TWUnitAccount obj);
    }
}

namespace MELREVIO.Server.Business.Depot.Impl
{
    public partial class WUnitAccountBusiness : IWUnitAccountBusiness
    {
        /// <summary>
        /// obj is passed to AreaDb.Delete without any check, null included.
        /// </summary>
        public bool DeleteWUnitAccount(TWUnitAccount obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveWUnitAccount(TWUnitAccount obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Returns Find's list as is, with no filtering or ordering added here.
        /// </summary>
        public List<TWUnitAccount> SearchWUnitAccount(TWUnitAccount obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Calls the one-argument AreaDb.Update and passes back the bool it returns unchanged.
        /// </summary>
        public bool UpdateWUnitAccount(TWUnitAccount obj)
        {
            return AreaDb.Update(obj);
        }
    }
}
