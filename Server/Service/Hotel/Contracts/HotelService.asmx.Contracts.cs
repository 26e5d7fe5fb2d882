/*
 * Adds a batch save operation to IHUnitAccountService, implemented by HotelService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.Transactions;
using MELREVIO.Server.Core.Core.DataParse;
using MELREVIO.Server.Core.DBO.Logic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Handler;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Core.DAAB;
using MELREVIO.Server.Core.Search;
using MELREVIO.Server.DataAccess.Facade;
using MELREVIO.Server.DataAccess.MMA.IBLL;
using MELREVIO.Server.DataAccess.MMA.Logic;
using MELREVIO.Server.DataAccess.Sys.Logic;
using MELREVIO.Server.Service.Remoting.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.MMA;
using MELREVIO.Server.Models.Guest;
using log4net;
using System.Data;
using MELREVIO.Server.Service.Common;
using System.Collections;
using MELREVIO.Server.Service.Push.Interface;
using MELREVIO.Server.Service.Push.Impl;
using System.ServiceModel;
using MELREVIO.Server.NewCommon.Exceptions;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHUnitAccountService
    {
        /// <summary>
        /// Takes a list of unit accounts and an int flag and returns a string. The whole list
        /// travels in one request message, so a large batch is bounded by the binding's maximum
        /// message size.
        /// </summary>
        [OperationContract]
        string SaveUnitAccountSet(IList<THUnitAccount> hAccounts, int flag);
    }
}
