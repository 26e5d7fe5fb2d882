/*
 * Reads guest-control settings that match an example, through AreaDb.Find.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Guest-control (in-room system) settings.</summary>
    public class HGuestcontrolBusiness
    {
        public List<THGuestcontrol> SearchGuestcontrol(THGuestcontrol obj)
        {
            return AreaDb.Find(obj);
        }
    }
}
