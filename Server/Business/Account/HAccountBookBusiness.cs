using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Account books (named ledgers that unit accounts are booked into).</summary>
    public class HAccountBookBusiness
    {
        /// <summary>Matching books, one page of them when a page is given.</summary>
        public IList<THAccountBook> SearchHAccountBook(THAccountBook obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        /// <summary>Books with the name, to check a new or changed name is free.</summary>
        public IList<THAccountBook> SearchHAccountBookNew(THAccountBook obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        public bool InsertHAccountBook(THAccountBook obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHAccountBook(THAccountBook obj)
        {
            return AreaDb.Update(obj);
        }

        /// <summary>Updates the book named by its book code.</summary>
        public bool UpdateTHAccountBookNew(THAccountBook obj)
        {
            return AreaDb.Update(obj, "account_book_code", "hotel_code");
        }

        public bool DeleteHAccountBook(THAccountBook obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
