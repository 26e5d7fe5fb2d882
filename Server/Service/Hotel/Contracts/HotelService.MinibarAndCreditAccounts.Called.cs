/*
 * Declares one operation on the partial IHAccounts contract that takes a THUnitAccount rather than
 * a THAccounts. Partial declarations merge at compile time, so this member shares one contract
 * with SaveDjAccounts, SaveMinibarHAccounts and SaveGuaHAccounts from the matching contracts file
 * and with every other IHAccounts operation. Its name must therefore differ from all of theirs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Respon;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Resource;
using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Service.Push;
using MsgPush.Contract.Service;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.Common.redis;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.Websocket;
using MELREVIO.Server.Core.Common.Redis;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Service.Send;
using MELREVIO.Server.Service.Ota.Ctrip.Interface;
using MELREVIO.Server.Service.Common.Web;
using MELREVIO.Server.Models.Ota.ENum;
using MELREVIO.Server.Models.Test;
using MELREVIO.Server.Models.Web;
using MELREVIO.Server.Service.Depot;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task;
using Quartz.Impl;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Test;
using MELREVIO.Server.Service.Util;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.Service.Http;
using MELREVIO.Server.Models.Waimai;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Service.Minip;
using MELREVIO.Server.Service.Ota.Ctrip;
using MELREVIO.Server.Service.Ota.Ctrip.Common.OTA;
using MELREVIO.Server.Service.Common.OTA;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip.Common;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip.Interface;
using MELREVIO.Server.Core.Common.Timer;
using MELREVIO.Server.Service.Coupon;
using MELREVIO.Server.Service.Activity;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Phone;
using MELREVIO.Server.Service.Ota;
using MELREVIO.Server.Models.Dto;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.Socket.Handler;
using MELREVIO.Server.Service.Util.Http;
using Apache.NMS.ActiveMQ;
using MELREVIO.Server.Service.Ota.Elong.Common.OTA;
using MELREVIO.Server.Service.Ota.Elong.Interface;
using MELREVIO.Server.Service.User.Impl.Card.Bunkingcard;
using MELREVIO.Server.Service.Util.SignUtil;
using MELREVIO.Server.Service.Cache;
using MELREVIO.Server.Service.PoliceCheck.Peripheral;
using MELREVIO.Server.Service.User.Impl.Member.Member.Common;
using MELREVIO.Server.Service.User.Impl.Balance;
using MELREVIO.Server.Service.WxRe;
using MELREVIO.Server.Service.Common.Wx;
using MELREVIO.Server.Service.Interface.Common;
using System.Security.Policy;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// The unit account is sent by value, so anything the service changes on it stays on the
        /// server. The client learns the outcome only from the returned string. The parameter is
        /// named hAccounts even though its type is THUnitAccount, and that name is what appears on
        /// the wire.
        /// </summary>
        [OperationContract]
        string SaveGuaFAccounts_third(THUnitAccount hAccounts);
    }
}
