/*
 * Finds users, either by example through AreaDb or as a single login match built as SQL on
 * t_h_user, where the password and forbidden flag are compared with nulls read as empty or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Login and user look-up.</summary>
    public class UserBusiness
    {
        public List<THUser> SearchUser(THUser obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>The user whose login name, password and state match, or null.</summary>
        public THUser SelectUser(THUser obj)
        {
            // A null or empty UserId returns null before any query runs.
            if (string.IsNullOrEmpty(obj.UserId)) return null;
            var q = new SqlText("select * from t_h_user where 1=1").Add("and user_id = {0}", obj.UserId);
            // ifnull on the column and ?? on the input make a null password on either side compare
            // as an empty string, so a user without a password matches an empty one.
            q.Add("and ifnull(password, '') = {0}", obj.Password ?? string.Empty);
            // Forbidden defaults to 0 on both sides, so a null input matches rows whose forbidden
            // is null or 0.
            q.Add("and ifnull(forbidden, 0) = {0}", obj.Forbidden ?? 0);
            return AreaDb.List<THUser>(q).FirstOrDefault();
        }
    }
}
