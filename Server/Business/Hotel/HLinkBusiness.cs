using System;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Hotel chains (links).</summary>
    public class HLinkBusiness
    {
        public List<THLink> SearchHLink(THLink obj)
        {
            return AreaDb.Find(obj);
        }

        public bool UpdateHLink(THLink obj)
        {
            return AreaDb.Update(obj, "link_code");
        }

        public IList<Hashtable> QueryHLink(THLink obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHLink(THLink obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Updates the chain named by its link code (the hotel's codes name the caller).</summary>
        public bool UpdateHlink(THLink obj, string hotelCode, string qlyHotelCode)
        {
            return AreaDb.Update(obj, "link_code");
        }

        /// <summary>Updates the chain row by its id, else by its link code.</summary>
        public bool UpdateHLink_server(THLink obj)
        {
            return AreaDb.Update(obj, "link_code");
        }

        /// <summary>Updates every row of the chain's link code.</summary>
        public bool UpdateHLink_servers(THLink obj)
        {
            return AreaDb.UpdateWhere(obj, "link_code");
        }

        public bool DeleteHLink(THLink obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
