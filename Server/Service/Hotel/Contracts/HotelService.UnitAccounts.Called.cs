/*
 * Adds one string-returning operation to the IHUnitAccountService contract, which HotelService
 * implements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Sit;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User.Impl;
using System.Data;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Memcached;
using MELREVIO.Server.Core.Extension;
using MELREVIO.Server.Models.Hotel;
using log4net;
using MELREVIO.Server.NewModel.Report;
using MELREVIO.Server.Models.FixedAssets;
using MsgPush.Contract.Interface;
using MsgPush.Contract.Model;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHUnitAccountService
    {
        /// <summary>
        /// Takes a whole THUnitAccount. All partial declarations of this interface form one WCF
        /// contract, and WCF rejects two operations with the same name, so the name must stay
        /// unique across them.
        /// </summary>
        [OperationContract]
        string UpdateorAddHUnitAccount(Models.Hotel.THUnitAccount hUnitAccount);
    }
}
