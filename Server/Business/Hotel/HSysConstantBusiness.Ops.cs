using System.Collections.Generic;
using System.Transactions;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HSysConstantBusiness
    {
        /// <summary>Writes the values of each constant, found by id or else by code and hotel, all or none.</summary>
        public bool BatchUpdateHSysConstant(List<THSysConstant> list)
        {
            using (var scope = new TransactionScope())
            {
                foreach (var c in list)
                {
                    if (!AreaDb.Update(c, "code", "hotel_code")) return false;
                }
                scope.Complete();
                return true;
            }
        }
    }
}
