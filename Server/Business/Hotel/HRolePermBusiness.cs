/*
 * Gives create, read, update and delete over rights granted to roles. The search joins each right
 * to its permission name and parent, and can widen from one role to all the roles a user holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Rights granted to roles.</summary>
    public class HRolePermBusiness
    {
        /// <summary>A role's rights; with a user id set, the rights of all that user's roles.</summary>
        public List<THRolePerm> SearchHRolePerm(THRolePerm obj)
        {
            // UserId is held back from the example's conditions: it is cleared and then restored,
            // so the caller's object keeps it. It is applied below as a role-membership test
            // instead.
            string userId = obj.UserId;
            obj.UserId = null;
            // The left join keeps rights with no matching permission row; perm_name and
            // parent_code are then null.
            var q = new SqlText("select rp.*, p.perm_name, p.parent_code from t_h_role_perm rp"
                + " left join t_h_permission p on p.perm_code = rp.perm_code where 1=1").Example(obj, "rp");
            obj.UserId = userId;
            if (!string.IsNullOrEmpty(userId))
                q.Add("and rp.role_code in (select role_code from t_h_user_role where user_id = {0})", userId);
            q.OrderBy("rp.id");
            // Returns the rows in id order.
            return AreaDb.List<THRolePerm>(q);
        }

        public IList<Hashtable> QueryHRolePerm(THRolePerm obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHRolePerm(THRolePerm obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHRolePerm(THRolePerm obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHRolePerm(THRolePerm obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
