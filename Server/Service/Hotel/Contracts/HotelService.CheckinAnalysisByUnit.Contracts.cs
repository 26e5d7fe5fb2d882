/*
 * Adds three groups of operations to their contracts. IHotelService gets the check-in analysis by
 * unit. IHAccounts gets a third-party account search. IHPhoneService gets phone record delete,
 * update and save.
 */
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.ServiceModel;
using System.Web.Script.Serialization;
using F2FPayDll.MicroPay;
using F2FPayDll.Object;
using F2FPayDll.Object.Response;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Interface;
using MELREVIO.Server.Business.Interface.Hotel;
using MELREVIO.Server.Interface.Hotel;
using MELREVIO.Server.Models.Gallery;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelInfo;
using MELREVIO.Server.Models.Module;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.RoomState;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Files.Impl.Files.Chunk;
using MELREVIO.Server.Service.Model;
using MELREVIO.Server.Service.RoomState;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.XmlHelper;
using MELREVIO.Server.WebService;
using log4net;
using Quartz;
using Quartz.Impl;
using CommonUtility;
using DaoFactory;
using NeoSoft.HL7Protocol;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using MelrevioUtil;
using MELREVIO.Server.Service.Hotel;
using Basic.Framework.Logging;
using MELREVIO.Server.NewModel.Hotel;
using MsgPush.Contract;
using MsgPush.Contract.Model;
using AUtility;
using F2FPayDll.Bills.Request;
using F2FPayDll.Utils;
using TopSdk.Api.Entity;
using TopSdk.Api.Request;
using TopSdk.Api.Response;
using TopSdk.Security;
using TopSdk.Util;
using ZhongjixuanCSXTV3.Model;
using ZhongjixuanCSXTV3.Util.Security;
using System.Net.Security;
using ZhongjixuanCSXTV3.Util;
using MELREVIO.Server.Common.consts;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Uses the same nullable date range and CheckinAnalysisByMemberModel result as the member
        /// and Medi analyses, so the three reports share one row shape.
        /// </summary>
        [OperationContract]
        List<CheckinAnalysisByMemberModel> CheckinAnalysisByUnit(string hotelcode, DateTime? bgtime, DateTime? endtime);
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// Filters with a THAccounts model and returns ThirdHaccounts rows, a different type from
        /// the input.
        /// </summary>
        [OperationContract]
        List<ThirdHaccounts> SearchHAccountsByThird(THAccounts hAccounts);
    }

    public partial interface IHPhoneService
    {
        /// <summary>
        /// All three phone operations take a THPhone named hMessage and return only a bool, so a
        /// false gives the caller no reason.
        /// </summary>
        [OperationContract]
        bool DeleteHPhone(THPhone hMessage);

        [OperationContract]
        bool UpdateHPhone(THPhone hMessage);

        [OperationContract]
        bool SaveHPhone(THPhone hMessage);
    }
}
