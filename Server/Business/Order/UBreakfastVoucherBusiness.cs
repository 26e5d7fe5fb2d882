/*
 * Keeps breakfast vouchers through AreaDb: insert, delete, an update that passes the breakfastno
 * column name, and a search. The search is built as SqlText so the validity date can be matched as
 * a bound instead of by equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUBreakfastVoucherBusiness
    {
        bool DeleteBreakfastVoucher(TUBreakfastVoucher obj);
        bool SaveBreakfastVoucher(TUBreakfastVoucher obj);
        List<TUBreakfastVoucher> SearchBreakfastVoucher(TUBreakfastVoucher obj);
        bool UpdateBreakfastVoucher(TUBreakfastVoucher obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UBreakfastVoucherBusiness : IUBreakfastVoucherBusiness
    {
        public bool DeleteBreakfastVoucher(TUBreakfastVoucher obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveBreakfastVoucher(TUBreakfastVoucher obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Vouchers matching the example, valid from Valid_date1 to Valid_date (both ends included).</summary>
        public List<TUBreakfastVoucher> SearchBreakfastVoucher(TUBreakfastVoucher obj)
        {
            // valid_date is left out of the example so it adds no equality test, and comes back as
            // valid_date <= Valid_date. A row with valid_date on day D matches a filter date of D
            // or later, but not D-1. The query starts with where 1=1 so every added condition can
            // begin with and.
            var q = new SqlText("select * from t_u_breakfast_voucher where 1=1").Example(AreaDb.Without(obj, "valid_date"))
                .And("valid_date <= {0}", obj.Valid_date);
            return AreaDb.List<TUBreakfastVoucher>(q.OrderBy("id"));
        }

        public bool UpdateBreakfastVoucher(TUBreakfastVoucher obj)
        {
            return AreaDb.Update(obj, "breakfastno");
        }
    }
}
