/*
 * Inserts, updates and deletes phone settings through AreaDb. It offers no read, so lookups happen
 * elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Phone (call) settings.</summary>
    public class HPhoneBusiness
    {
        public bool SaveHPhone(THPhone obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHPhone(THPhone obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHPhone(THPhone obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
