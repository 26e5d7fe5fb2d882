/*
 * Adds one query to the IHAccounts contract. It takes a THAccounts and returns an IList of
 * Hashtable rows, so callers read each value by key rather than through a typed model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common.Tools;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        IList<Hashtable> SelectHAccountsYuee(THAccounts hAccounts);
    }
}
