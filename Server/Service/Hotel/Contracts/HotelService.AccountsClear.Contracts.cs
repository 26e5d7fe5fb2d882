/*
 * Adds AccountsClear to IHAccounts and SearchHAccountPage to IHotelService.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.Common.Hotel;
using MELREVIO.Server.Service.Common;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Core;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Core.Hotel;
using MELREVIO.Server.Core.Hotel.Impl;
using MELREVIO.Server.Business.Bankers;
using MELREVIO.Server.BusinessDataAccessFacade.Hotel;
using MELREVIO.Server.Facade.Hotel;
using MELREVIO.Server.Facade.Hotel.Impl;
using BusinessDataAccessFacade;
using MELREVIO.Server.DataAccess.Common;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// Takes the pending and settlement THUnitAccount lists as separate arguments and returns a
        /// string, so the outcome is read as text rather than as a bool.
        /// </summary>
        [OperationContract]
        string AccountsClear(List<THUnitAccount> pendingAccountsList, List<THUnitAccount> settlementAccountsList);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// The filter values arrive in an untyped Hashtable, so the contract does not check key
        /// names or value types. Results are paged through PageUtil and come back as
        /// Page&lt;Hashtable&gt;.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<Hashtable> SearchHAccountPage(Hashtable hasTable, PageUtil pageUtil);
    }
}
