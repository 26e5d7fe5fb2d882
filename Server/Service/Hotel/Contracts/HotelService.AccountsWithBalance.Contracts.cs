/*
 * Adds two THAccounts queries to IHAccounts. One returns Balance<Hashtable>, and the other is
 * paged by PageUtil and returns Page<Hashtable>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Depot.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.AutoCharging;
using log4net;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// Returns Balance&lt;Hashtable&gt;, a different wrapper from Page, so callers must handle
        /// this result type separately.
        /// </summary>
        [OperationContract]
        Balance<Hashtable> SearchHAccountsAndBalance(THAccounts hAccounts);

        [OperationContract]
        Page<Hashtable> SearchHAccountsPageForCustomerAcc(THAccounts hAccounts, PageUtil pageUtil);
    }
}
