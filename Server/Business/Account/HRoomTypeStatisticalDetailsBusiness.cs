/*
 * Reads room-type statistics rows and filters them in memory against caller-supplied expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Per-room-type statistics rows.</summary>
    public class HRoomTypeStatisticalDetailsBusiness
    {
        /// <summary>The rows matching any of the conditions.</summary>
        public List<THRoomTypeStatisticalDetail> Search(List<Expression<Func<THRoomTypeStatisticalDetail, bool>>> conditions)
        {
            // Each expression is compiled into a delegate. A null list becomes an empty one, so no
            // condition filters anything.
            var tests = (conditions ?? new List<Expression<Func<THRoomTypeStatisticalDetail, bool>>>()).Select(c => c.Compile()).ToList();
            // Every row is loaded through an empty example, then filtered. A row is kept when any
            // test passes (OR). For example, [r => A, r => B] keeps rows matching A or B, and an
            // empty list keeps all rows.
            return AreaDb.Find(new THRoomTypeStatisticalDetail()).Where(r => tests.Count == 0 || tests.Any(t => t(r))).ToList();
        }
    }
}
