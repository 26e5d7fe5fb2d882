using System.Collections.Generic;
using System.Transactions;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HSysConstantBusiness
    {
        /// <summary>
        /// Writes the values of each constant, found by id or else by code and hotel, all or none. A constant
        /// not stored yet is added when it comes with its name (as the settings screen queues FW-CF, FW-TX,
        /// C_ZKZZ; shown on that screen, so islink 0); one without is unknown and fails the batch.
        /// </summary>
        public bool BatchUpdateHSysConstant(List<THSysConstant> list)
        {
            using (var scope = new TransactionScope())
            {
                foreach (var c in list)
                {
                    if (AreaDb.Update(c, "code", "hotel_code")) continue;
                    if (string.IsNullOrEmpty(c.Name) || string.IsNullOrEmpty(c.Code)) return false;
                    c.IsLink = c.IsLink ?? 0;
                    if (!AreaDb.Insert(c)) return false;
                }
                scope.Complete();
                return true;
            }
        }
    }
}
