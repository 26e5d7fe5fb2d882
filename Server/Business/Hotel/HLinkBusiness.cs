using System;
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
    }
}
