using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMediBusiness
    {
        /// <summary>On-account money (entries of the given type) of a unit or agency that is not settled yet.</summary>
        private static decimal OnAccount(object customAcc, object hotelCode, string businessType)
        {
            var q = new SqlText("select sum(money) from t_h_unit_account where ifnull(is_settle, 0) = 0")
                .Add("and custom_acc = {0} and business_type = {1}", Convert.ToString(customAcc), businessType)
                .And("hotel_code = {0}", hotelCode);
            object sum = AreaDb.Scalar(q);
            return sum == null || sum is DBNull ? 0m : Convert.ToDecimal(sum);
        }

        /// <summary>An agency row with zjgz (on account, not settled) and gzsyed (credit left: attach_amount less zjgz).</summary>
        private static Hashtable WithMediCredit(Hashtable medi)
        {
            decimal onAccount = OnAccount(medi["medi_code"], medi["hotel_code"], "YW-JS-GZ-ZJ");
            medi["zjgz"] = onAccount;
            medi["gzsyed"] = Convert.ToDecimal(medi["attach_amount"] ?? 0m) - onAccount;
            return medi;
        }

        /// <summary>
        /// Protocol units (archives_no given as medi_code, name as unit_name) with unit_name, unit_attach_amount,
        /// dwwjsze (on account, not settled), dwgzsyed (credit left: attach_amount less dwwjsze) and the prepaid sums; the service adds hotel_name.
        /// </summary>
        private static List<Hashtable> UnitCredit(TUMedi obj, MELREVIO.Server.Models.Utils.PageUtil pageUtil = null)
        {
            var q = new SqlText("select * from t_u_protocol_unit where 1=1")
                .And("archives_no = {0}", obj.MediCode)
                .And("hotel_code = {0}", obj.HotelCode)
                .And("ifnull(is_disable, 0) = {0}", obj.IsDisable)
                .And("name like {0}", string.IsNullOrEmpty(obj.UnitName) ? null : "%" + obj.UnitName + "%");
            List<Hashtable> units = AreaDb.Rows(q.OrderBy("id"), pageUtil);
            foreach (Hashtable unit in units)
            {
                decimal onAccount = OnAccount(unit["archives_no"], unit["hotel_code"], "YW-JS-GZ-DW");
                unit.Remove("hotel_name");
                unit["unit_name"] = unit["name"];
                unit["unit_attach_amount"] = unit["attach_amount"];
                unit["dwwjsze"] = onAccount;
                unit["dwgzsyed"] = Convert.ToDecimal(unit["attach_amount"] ?? 0m) - onAccount;
                WithAccount(unit);
            }
            return units;
        }
    }
}
