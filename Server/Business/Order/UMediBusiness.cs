/*
 * Basic persistence of intermediaries (TUMedi) goes through AreaDb, with one richer read.
 * QueryUMedi branches on CustomType. A unit request goes to UnitCredit; any other value reads
 * agency rows and adds credit with WithMediCredit, then prepaid sums and balance with WithAccount,
 * in that order per row.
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
    public partial interface IUMediBusiness
    {
        bool DeleteUMedi(TUMedi obj);
        List<Hashtable> QueryUMedi(TUMedi obj);
        bool SaveUMedi(TUMedi obj);
        List<TUMedi> SearchUMedi(TUMedi obj);
        bool UpdateUMedi(TUMedi obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMediBusiness : IUMediBusiness
    {
        public bool DeleteUMedi(TUMedi obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>The unit (CustomType 0, MediCode its archives_no) or else the agency, with its credit and prepaid sums.</summary>
        public List<Hashtable> QueryUMedi(TUMedi obj)
        {
            // Only CustomType 0 takes the unit path; any other value falls through to the agency
            // query.
            if (obj.CustomType == 0) return UnitCredit(obj);
            // custom_type is left out of the example, and WithAccount then sets it on each row
            // from medi_code.
            return AreaDb.FindRows(AreaDb.Without(obj, "custom_type")).Select(WithMediCredit).Select(WithAccount).ToList();
        }

        public bool SaveUMedi(TUMedi obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TUMedi> SearchUMedi(TUMedi obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateUMedi(TUMedi obj)
        {
            // The column names medi_code and hotel_code are passed to AreaDb.Update along with the
            // object.
            return AreaDb.Update(obj, "medi_code", "hotel_code");
        }
    }
}
