/*
 * Completes ISaveOutService with customer check-out, and adds the F-check-out save to
 * IHotelService.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Guest;
using MELREVIO.Server.Models.PrintData;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core.Common;
using System.Reflection;
using System.Transactions;
using MELREVIO.Server.Common.Third;
using System.Dynamic;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Shared.Guid;
using MELREVIO.Server.Models.OverAccepted;
using MELREVIO.Server.Models.DataDictionary;
using MsgPush.Contract.Model;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Models.Wechat;
using ErrorCode = MELREVIO.Server.Common.Errors.ErrorCode;
using MELREVIO.Server.Common.FullPayParaly;
using MsgPush.Contract.Enums;
using MsgPush.Contract;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface ISaveOutService
    {
        /// <summary>
        /// The thirdType default of null applies only to C# code that calls this interface type
        /// directly; callers going through a generated proxy must pass it explicitly.
        /// </summary>
        [OperationContract]
        string SaveOutCustomer(List<TUOrder> tUOrder, string hotelCode,string thirdType = null);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Takes the account list and the order relation together, and returns a string outcome.
        /// </summary>
        [OperationContract]
        string SaveFCheckOut(List<THAccounts> hAccountslist, TUOrderRela fCheckOrderRela);
    }
}
