/*
 * Gives create, read, update and delete over event targets, the rows that decide who an event
 * applies to; each method forwards the example to AreaDb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Targets of an event (who it applies to).</summary>
    public class HEventTargetBusiness
    {
        public List<THEventTarget> SearchTHEventTarget(THEventTarget obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Nothing is validated here; AreaDb.Insert's result is returned as is.
        /// </summary>
        public bool SaveTHEventTarget(THEventTarget obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateTHEventTarget(THEventTarget obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteTHEventTarget(THEventTarget obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
