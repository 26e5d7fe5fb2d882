/*
 * Finds and inserts check-in standards through AreaDb, as the part of the class that implements
 * IHStandardBusiness.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Check-in standards.</summary>
    public partial class HStandardBusiness : IHStandardBusiness
    {
        public List<THStandard> SearchHStandard(THStandard obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHStandard(THStandard obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
