/*
 * Records cloud client registrations by insert only, returning whether AreaDb.Insert succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Cloud client registrations.</summary>
    public class HYserverClicentBusiness
    {
        public bool SaveHYserverClicent(THYserverClicent obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
