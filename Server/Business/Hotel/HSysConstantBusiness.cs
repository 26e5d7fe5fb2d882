/*
 * Finds and inserts system constants through AreaDb, as the part of the class that implements
 * IHSysConstantBusiness.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>System constants (settings by code).</summary>
    public partial class HSysConstantBusiness : IHSysConstantBusiness
    {
        public List<THSysConstant> SearchHSysConstant(THSysConstant obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHSysConstant(THSysConstant obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
