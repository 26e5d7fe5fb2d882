/*
 * Builds one parameterized UPDATE of t_h_inv from the fields of the model and applies it to every
 * row whose related_no is in the given list. A field is written only when it is non-null and
 * t_h_inv really has a matching column, so unknown or unset fields are skipped rather than
 * failing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HAccountsBusiness
    {
        /// <summary>Writes the set fields of the model (print options) onto the invoice rows (t_h_inv) of the related numbers.</summary>
        public bool UpdateHAC(THINV model, List<string> relatedNos)
        {
            // A null list counts as empty, and blanks and duplicates are dropped. For example
            // ["A","A",""] becomes ["A"].
            var nos = (relatedNos ?? new List<string>()).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
            // With no numbers nothing is updated, and the method reports false.
            if (nos.Count == 0) return false;
            var cols = AreaDb.Columns("t_h_inv");
            var q = new SqlText("update t_h_inv set");
            var sets = new List<string>();
            foreach (var f in AreaDb.Fields(typeof(THINV)))
            {
                string col = AreaDb.ColumnOf(f);
                object v = f.GetValue(model);
                // The key and the matching column are never overwritten. Because null fields are
                // skipped, this method cannot set a column to NULL.
                if (col == "id" || col == "related_no" || v == null || !cols.Contains(col)) continue;
                sets.Add("`" + col + "` = " + q.Arg(v));
            }
            // With nothing to set, no statement runs and the method still reports true.
            if (sets.Count == 0) return true;
            q.Add(string.Join(", ", sets) + " where related_no in (" + string.Join(",", nos.Select(n => q.Arg(n))) + ")");
            // True only when at least one row was changed.
            return AreaDb.Execute(q) > 0;
        }
    }
}
