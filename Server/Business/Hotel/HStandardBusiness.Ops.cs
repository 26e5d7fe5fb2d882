/*
 * Adds update, delete and an in-use check to check-in standards.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HStandardBusiness
    {
        public bool UpdateHStandard(THStandard obj)
        {
            // Names standard_code and hotel_code as the key columns, so a standard is matched
            // within its hotel.
            return AreaDb.Update(obj, "standard_code", "hotel_code");
        }

        public bool DeleteHStandard(THStandard obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Whether an order in the house (t_u_order) is charged by the standard.</summary>
        public bool IsHStandardUsed(string hotelCode, string standardCode)
        {
            // Counts this hotel's orders that use the standard; any count above zero means it is
            // in use.
            var q = new SqlText("select count(*) from `t_u_order` where `standard` = {0}", standardCode).And("`hotelcode` = {0}", hotelCode);
            return System.Convert.ToInt32(AreaDb.Scalar(q)) > 0;
        }
    }
}
