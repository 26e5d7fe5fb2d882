/*
 * Declares the accounts operations: searching and saving THAccounts, a decimal read
 * (SelectHAccountsYue), a guest analysis report as Hashtable rows, and a paged query that also
 * returns THSettlement rows.
 */
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHAccountsBusiness
    {
        List<THAccounts> SearchHAccounts(THAccounts obj);

        bool SaveHAccounts(THAccounts obj);

        decimal SelectHAccountsYue(THAccounts obj);

        List<Hashtable> QueryAnalysisByGuestRpt(THAccounts obj);

        /// <summary>
        /// The settlements come back through the out parameter, alongside the paged rows.
        /// </summary>
        IList<Hashtable> QueryTHAccounts_ThirdPart(THAccounts obj, PageUtil pageUtil, out List<THSettlement> settlements);
    }
}
