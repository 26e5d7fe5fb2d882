/*
 * Gives create, read, update and delete over departments through AreaDb. It also walks the
 * department tree through ParentId links to collect every code below a given department.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Departments.</summary>
    public class HDeptBusiness
    {
        public List<THDept> SearchHDept(THDept obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHDept(THDept obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHDept(THDept obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHDept(THDept obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHDept(THDept obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Adds to codes the codes of every department below deptCode (children first found, all levels) and returns it.</summary>
        public List<string> GetDeptByChildCode(string deptCode, List<string> codes)
        {
            // The walk is depth-first: each child is added, then its own children, before the next
            // sibling. For example, if A has children B and C and B has child D, starting from A
            // adds B, D, C; A itself is not added.
            foreach (var child in AreaDb.Find(new THDept { ParentId = deptCode }))
            {
                // Skipping codes already in the list keeps each code once and stops the recursion
                // from looping when ParentId links form a cycle. Empty codes are skipped. The
                // codes list must not be null.
                if (string.IsNullOrEmpty(child.DeptCode) || codes.Contains(child.DeptCode)) continue;
                codes.Add(child.DeptCode);
                GetDeptByChildCode(child.DeptCode, codes);
            }
            return codes;
        }
    }
}
