using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    public partial class HSettlementBusiness
    {
        /// <summary>Settlement items matching the set fields; parent_code may be a quoted list ("'a','b'").</summary>
        public List<THSettlement> QueryHSettlement(THSettlement obj)
        {
            string parents = obj.ParentCode;
            THSettlement example = AreaDb.Without(obj, "parent_code");
            var q = new SqlText("select * from `t_h_settlement` where 1=1").Example(example).In("`parent_code`", parents);
            q.OrderBy("`id`");
            return AreaDb.List<THSettlement>(q);
        }

        public bool UpdateHSettlement(THSettlement obj)
        {
            return AreaDb.Update(obj, "code", "hotel_code");
        }

        public bool DeleteHSettlement(THSettlement obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Whether any account row has been booked with the settlement item's code.</summary>
        public bool IsHSettlementUsed(string hotelCode, string code)
        {
            var q = new SqlText("select count(*) from `t_h_accounts` where (`business_type` = {0} or `type` = {1})", code, code).And("`hotel_code` = {0}", hotelCode);
            return System.Convert.ToInt32(AreaDb.Scalar(q)) > 0;
        }
    }
}
