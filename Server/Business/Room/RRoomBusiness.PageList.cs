/*
 * Lists rooms by testing caller-built predicates in memory against every room that an empty
 * example returns, with the sorting done by AreaDb.Find. The sort text is used only when it passes
 * the column check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Room;

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRRoomBusiness
    {
        List<TRRoom> SearchPageList(HashSet<Expression<Func<TRRoom, bool>>> conditions, ModelFieldCollection fields);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomBusiness
    {
        /// <summary>The rooms meeting every condition, in the given sort order.</summary>
        public List<TRRoom> SearchPageList(HashSet<Expression<Func<TRRoom, bool>>> conditions, ModelFieldCollection fields)
        {
            // Each expression is compiled once, before any room is tested. A null set becomes an
            // empty one, so every room passes.
            var tests = (conditions ?? new HashSet<Expression<Func<TRRoom, bool>>>()).Select(c => c.Compile()).ToList();
            string sort = fields == null || string.IsNullOrWhiteSpace(fields.SortColumns) ? "id" : fields.SortColumns;
            var cols = AreaDb.Columns("t_r_room");
            var parts = sort.Split(',').Select(p => p.Trim().Split(' ').Where(w => w.Length > 0).ToArray()).ToList();
            // Each comma part must be a t_r_room column, optionally followed by asc or desc;
            // otherwise the sort falls back to id. For example, "room_no desc" passes, but
            // "room_no down" falls back.
            bool valid = parts.All(p => p.Length >= 1 && p.Length <= 2 && cols.Contains(p[0])
                                        && (p.Length == 1 || p[1].Equals("asc", StringComparison.OrdinalIgnoreCase) || p[1].Equals("desc", StringComparison.OrdinalIgnoreCase)));
            // The predicates run only after the whole list has been read. No PageUtil is passed,
            // so the result is not paged.
            return AreaDb.Find(new TRRoom(), null, valid ? sort : "id").Where(r => tests.All(t => t(r))).ToList();
        }
    }
}
