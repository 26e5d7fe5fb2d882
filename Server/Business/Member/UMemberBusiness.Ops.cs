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
        /// <summary>
        /// Members matching the example, each row with its guest archive's and card type's columns (member columns win on
        /// a shared name; the guest's and the type's ids come as guest_id and type_id).
        /// </summary>
        public List<Hashtable> QueryUMemberAndGuest(TUMember obj)
        {
            var q = new SqlText("select t.*, g.*, m.*, g.id as guest_id, t.id as type_id from t_u_member m left join t_u_guest g on g.archives_no = m.archives_no"
                + " left join t_u_member_type t on t.type_code = m.member_type and t.hotel_code = m.hotel_code where 1=1").Example(obj, "m");
            return AreaDb.Rows(q.OrderBy("m.id"));
        }
    }
}
