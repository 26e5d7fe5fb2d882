/*
 * Finds and inserts records of guests reported to the police system, passing the example straight
 * to AreaDb.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.NewModel.ApiPolice;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Guests reported to the police system.</summary>
    public class HPoliceinterfaceBusiness
    {
        public List<PoliceGuest> SearchPoliceGuest(PoliceGuest obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SavePoliceGuest(PoliceGuest obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
