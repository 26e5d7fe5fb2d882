/*
 * Records credit-stay settlements by insert only, returning whether AreaDb.Insert succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Credit-stay settlement records.</summary>
    public class HCreditSettleRecordBusiness
    {
        public bool SaveHCreditSettleRecord(THCreditSettleRecord obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
