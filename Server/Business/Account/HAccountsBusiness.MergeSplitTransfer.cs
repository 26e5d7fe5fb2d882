using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HAccountsBusiness
    {
        /// <summary>
        /// Merges entries into the one named by merged.Id: that row takes the merged money, remark,
        /// room nights and detail, and the other listed rows are deleted; all or none.
        /// </summary>
        public bool MergeHAccounts(THAccounts merged, List<THAccounts> sources)
        {
            using (var scope = new TransactionScope())
            {
                var keep = new THAccounts { Id = merged.Id, Money = merged.Money, Remark = merged.Remark, RoomNightNo = merged.RoomNightNo, BusinessDetail = merged.BusinessDetail };
                if (!AreaDb.Update(keep)) return false;
                foreach (var s in sources.Where(x => x.Id != merged.Id))
                {
                    if (!AreaDb.Delete(new THAccounts { Id = s.Id })) return false;
                }
                scope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Splits the entry original.Id into the parts: each part is a copy of the stored row with the
        /// part's money, room nights and detail; the original row is deleted; all or none.
        /// </summary>
        public bool SplitHAccounts(THAccounts original, List<THAccounts> parts)
        {
            using (var scope = new TransactionScope())
            {
                THAccounts stored = AreaDb.Find(new THAccounts { Id = original.Id }).FirstOrDefault();
                if (stored == null) return false;
                foreach (var p in parts)
                {
                    THAccounts row = AreaDb.Map<THAccounts>(stored);
                    row.Id = null;
                    row.Money = p.Money;
                    row.RoomNightNo = p.RoomNightNo;
                    if (!string.IsNullOrEmpty(p.BusinessDetail)) row.BusinessDetail = p.BusinessDetail;
                    if (!AreaDb.Insert(row)) return false;
                }
                if (!AreaDb.Delete(new THAccounts { Id = stored.Id })) return false;
                scope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Moves the entries (by id) to the target order: its order number, and its archive, room code
        /// and room number when given; all or none.
        /// </summary>
        public bool TransferHAccounts(List<THAccounts> entries, TUOrder target)
        {
            using (var scope = new TransactionScope())
            {
                foreach (var e in entries)
                {
                    var moved = new THAccounts { Id = e.Id, No = target.OrderNo, ArchivesNo = target.ArchivesNo, RoomCode = target.RoomCode, RoomNo = target.RoomNo };
                    if (!AreaDb.Update(moved)) return false;
                }
                scope.Complete();
                return true;
            }
        }
    }
}
