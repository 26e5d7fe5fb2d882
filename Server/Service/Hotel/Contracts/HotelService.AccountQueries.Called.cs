/*
 * Adds a typed search to IHAccounts: it takes a THAccounts and returns a List of THAccounts. The
 * caller gets model objects instead of the Hashtable rows that the other queries on this contract
 * return.
 */
using BusinessDataAccessFacade;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.System;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Core.Context;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web.Script.Serialization;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        List<THAccounts> SearchHAccounts(THAccounts hAccounts);
    }
}
