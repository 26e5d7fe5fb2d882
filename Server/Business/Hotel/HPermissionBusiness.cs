using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Permissions (menu rights).</summary>
    public class HPermissionBusiness
    {
        public bool SaveHPermission(THPermission obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
