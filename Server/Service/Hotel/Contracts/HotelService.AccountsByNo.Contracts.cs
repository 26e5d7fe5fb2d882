/*
 * Adds SearchHAccountsByNo to IHAccounts. It takes a THAccounts and returns an IList of Hashtable
 * rows, the same shape as the other Hashtable queries on this contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common.Cache;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.DataAccess.SqlServer;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.FlareControllerExchange;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Mobile_Ordering;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        IList<Hashtable> SearchHAccountsByNo(THAccounts hAccounts);
    }
}
