using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUMemberBusiness
    {
        List<Hashtable> QueryUMemberAndGuest(TUMember obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMemberBusiness
    {
        /// <summary>Members matching the example, each row with its guest archive's columns (member columns win on a shared name).</summary>
        public List<Hashtable> QueryUMemberAndGuest(TUMember obj)
        {
            var q = new SqlText("select g.*, m.* from t_u_member m left join t_u_guest g on g.archives_no = m.archives_no where 1=1").Example(obj, "m");
            return AreaDb.Rows(q.OrderBy("m.id"));
        }
    }
}
