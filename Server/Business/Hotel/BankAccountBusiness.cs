/*
 * Passes bank account records straight to AreaDb, with no contract interface, and returns each
 * result unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Bank accounts.</summary>
    public class BankAccountBusiness
    {
        /// <summary>
        /// Returns typed THBankAccount objects; QueryHBankAccount returns the same lookup as
        /// Hashtable rows, typed as IList rather than List.
        /// </summary>
        public List<THBankAccount> SearchHBankAccount(THBankAccount obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHBankAccount(THBankAccount obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHBankAccount(THBankAccount obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHBankAccount(THBankAccount obj)
        {
            return AreaDb.Update(obj);
        }

        /// <summary>
        /// obj reaches Delete unchecked.
        /// </summary>
        public bool DeleteHBankAccount(THBankAccount obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
