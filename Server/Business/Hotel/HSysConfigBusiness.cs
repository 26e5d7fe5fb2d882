using System.Collections.Generic;
using System.Transactions;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>System configuration values (t_h_sys_config), by code and hotel.</summary>
    public class HSysConfigBusiness
    {
        public List<THSysConfig> SearchHSysConfig(THSysConfig obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>
        /// Writes each value by code and hotel, all or none; a setting not stored yet is added (the settings
        /// screens show defaults until the first save).
        /// </summary>
        public bool UpdateHSysConfig(List<THSysConfig> list)
        {
            using (var scope = new TransactionScope())
            {
                foreach (var c in list)
                {
                    if (!AreaDb.UpdateWhere(c, "code", "hotel_code") && (string.IsNullOrEmpty(c.Code) || !AreaDb.Insert(c))) return false;
                }
                scope.Complete();
                return true;
            }
        }
    }
}
