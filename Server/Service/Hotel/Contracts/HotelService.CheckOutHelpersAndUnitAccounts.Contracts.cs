/*
 * Exposes the check-out helper steps of IHotelService: common check-out work, member point
 * computation, third-party and Xiezhu notifications, and code-to-text conversions. It also carries
 * unit and Medi guarantee and receivable queries, plus the IHUnitAccountService searches and
 * paging. Every call is request-reply, even where the return type is void.
 */
using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using C = System.Configuration.ConfigurationManager;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using System.Threading;
using System.Collections;
using log4net;
using Quartz;
using MELREVIO.Server.Models.Hotel;
using System.Collections.ObjectModel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Models.Account;
using MELREVIO.Server.Models.Base;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.NewModel.Hotel;
using System.Xml.Linq;
using MELREVIO.Server.NewModel.User;
using MELREVIO.Server.NewModel.WebModel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.RM;
using MELREVIO.Server.Models.Interface.QP;
using System.Transactions;
using MELREVIO.Server.Models.MemberPoint;
using MELREVIO.Server.Business.MemberPoint;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewModel.Xml;
using MsgPush.MelrevioPusher;
using MsgPush.MelrevioPusher.Contract;
using MQ;
using MELREVIO.Server.Service.Push;
using MELREVIO.Server.DataAccess.Interface.Hotel;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.DataAccess.Interface.Common;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.WebService;
using MELREVIO.Server.NewModel.SelfOrder.Response;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Service.MemberPoint;
using MELREVIO.Server.DataAccess.Interface.User;
using MELREVIO.Server.Models.RM.Condition;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Common.XWGuest;
using MELREVIO.Server.DataAccess.Interface.Account;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common.XieZhu;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Common.WHXML;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// A void operation that is not marked one-way still waits for the service's reply, so the
        /// caller blocks until OutCommonMethod finishes and receives any fault it raises.
        /// </summary>
        [OperationContract]
        void OutCommonMethod(TUOrder Order, string hotelCode, string u_qlycode, AccStatData accStatData);

        /// <summary>
        /// Two results come back: the bool reply and the out returnPoint, which is returned in the
        /// same reply message; the caller's initial value of returnPoint is never sent to the
        /// service.
        /// </summary>
        [OperationContract]
        bool ComputeMemberPointMethod(string memberAccNo, THAccounts accounts, AccStatData accStatData, string u_qlycode, string hotelCode, string cancelAuto, out int returnPoint);

        [OperationContract]
        void OutThirdCommonMethod(TUOrder Order, TRRoom Room, string u_qlycode, string hotelCode);

        [OperationContract]
        void XiezhuCheckOutInfo(TUOrder order, TRRoom Room, string hotelCode);

        /// <summary>
        /// SexIdToString, OrderStateToDesc and OrderSourceToDesc each map one code string to a
        /// description string; each conversion costs a service round trip when called remotely.
        /// </summary>
        [OperationContract]
        string SexIdToString(string sexid);

        [OperationContract]
        string OrderStateToDesc(string orderstate);

        [OperationContract]
        string OrderSourceToDesc(string orderstate);

        /// <summary>
        /// Unit and Medi guarantee details share the UnitInPara input and the UnitResultPara rows,
        /// so a change to either model affects both operations.
        /// </summary>
        [OperationContract]
        List<UnitResultPara> SelectUnitGuaDetail(UnitInPara par);

        [OperationContract]
        List<UnitResultPara> SelectMediGuaDetail(UnitInPara par);

        /// <summary>
        /// Filters arrive as a Hashtable, so the keys the caller puts in must match the ones the
        /// implementation reads.
        /// </summary>
        [OperationContract]
        List<CommChildReport> SelectTHUnitAndMediYSKAcc(Hashtable table);
    }

    public partial interface IHUnitAccountService
    {
        /// <summary>
        /// SearchHUnitAccount and LS_SearchHUnitAccount have identical signatures, so callers
        /// choose between them only by operation name.
        /// </summary>
        [OperationContract]
        List<THUnitAccount> SearchHUnitAccount(THUnitAccount hUnitAccount);

        [OperationContract]
        List<THUnitAccount> LS_SearchHUnitAccount(THUnitAccount hUnitAccount);

        /// <summary>
        /// PageUtil is passed by value, so any paging totals the service works out reach the caller
        /// only through the returned Page.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<Hashtable> SelectUnitAccountPage(THUnitAccount hUnitAccount, PageUtil pageUtil);
    }
}
