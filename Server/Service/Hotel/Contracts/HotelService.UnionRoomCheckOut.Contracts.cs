/*
 * Declares two string-returning service operations on partial interfaces that merge with their
 * other partial declarations into single WCF contracts. HotelService in the Impl namespace
 * implements both, so each signature must match a method there.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Extensions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Result;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Sms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Quartz;
using MELREVIO.Server.NewModel.Day008;
using MELREVIO.Server.Models.Meal;
using MELREVIO.Server.Service.PosOrder.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using log4net;
using MELREVIO.Server.NewCommon;
using MsgPush.Contract.Enums;
using MsgPush.Contract.Model;
using MsgPush.Contract;
using MELREVIO.Server.NewModel.Day005;
using MELREVIO.Server.NewCommon.Http;
using System.Security.Cryptography;
using MELREVIO.Server.Service.GstCard.Impl;
using MELREVIO.Server.NewModel.Day009;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.NewModel.Day017;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Takes the order, its THAccounts entry and its TUHistoryOrder record together with
        /// classno, hotelCode and u_qlycode. Every parameter is part of the wire contract, so
        /// changing one breaks existing clients until their proxies are regenerated.
        /// </summary>
        [OperationContract]
        string CheckOutCommonMethod(TUOrder Order, string classno, string hotelCode, THAccounts accounts, string u_qlycode, TUHistoryOrder historyOrder);
    }

    public partial interface ISaveOutService
    {
        /// <summary>
        /// The null default on thirdType exists only for direct C# callers; a generated WCF proxy
        /// exposes it as an ordinary parameter.
        /// </summary>
        [OperationContract]
        string SaveOutUnionRoom(List<TUOrder> tUOrder, string hotelCode, string thirdType = null);
    }
}
