/*
 * Finds and inserts settlement items through AreaDb; other members of this partial class may add
 * further operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Settlement items (business types).</summary>
    public partial class HSettlementBusiness
    {
        public List<THSettlement> SearchHSettlement(THSettlement obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHSettlement(THSettlement obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
