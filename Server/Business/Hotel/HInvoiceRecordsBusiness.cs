/*
 * Lists, inserts and deletes issued invoices through AreaDb, using the example object as the
 * filter or as the row.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Invoices issued.</summary>
    public class HInvoiceRecordsBusiness
    {
        /// <summary>Matching invoices, one page of them when a page is given.</summary>
        public List<THInvoiceRecords> SearchHInvoiceRecords(THInvoiceRecords obj, PageUtil pageUtil = null)
        {
            // Returns the newest id first; with the default null page, every match is returned.
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        public bool SaveHInvoiceRecords(THInvoiceRecords obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// Deletes the rows AreaDb matches from the example.
        /// </summary>
        public bool DeleteHInvoiceRecords(THInvoiceRecords obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
