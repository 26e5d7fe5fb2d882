/*
 * Extends IHotelService, IHAccounts and IHSettlementService with order-based operations, checkouts
 * over orders, four Hashtable analysis reports, a Balance query and two cash-flow detail queries.
 * Every argument crosses the wire as a serialized copy, and every result comes back as new objects
 * on the client.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Transactions;
using Quartz;
using Quartz.Impl;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Export;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Authority;
using MELREVIO.Server.NewModel.KSJ.Requset;
using MELREVIO.Server.NewModel.KSJ.Response;
using MELREVIO.Server.Core.Log;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.User;
using TopSdk.VATSystem;
using MELREVIO.Server.NewCommon.Cambodia;
using Top.Api.Request;
using Top.Api.Response;
using Top.Api.Domain;
using Top.Api;
using MELREVIO.Server.Common.Ota;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using MELREVIO.Server.Core.Security;
using MsgPush.Contract;
using MELREVIO.Server.NewModel.Ota.Antfin;
using MELREVIO.Server.Models.Common.Request;
using MELREVIO.Server.NewCommon.Quartz;
using MELREVIO.Server.Models.DeliveryOrder;
using MELREVIO.Server.Core.Utils.Serialize;
using System.Runtime.Serialization.Json;
using Alipay.EbppInvoice.SDK.Util;
using MELREVIO.Server.Models.Statistics;
using MELREVIO.Server.Models.BankAccount;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.NewCommon.JCCtrip.Model.OrderInterface;
using MELREVIO.Server.NewModel.Bca;
using MELREVIO.Server.Models.Authority.ExtEnum;
using MELREVIO.Server.Models.User.Interface;
using MELREVIO.Server.Models.Receiver;
using MELREVIO.Server.Models.ElectronPriceTag;
using MELREVIO.Server.NewModel.CambodiaZXG;
using MELREVIO.Server.NewModel.QrCode;
using MELREVIO.Server.NewModel.Alpay;
using MELREVIO.Server.NewModel.CmbHotel;
using MELREVIO.Server.NewModel.ZhongHui;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Common;
using User = MELREVIO.Server.Service.Common.User;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Takes only an order number string, so everything else it needs must come from
        /// server-side state.
        /// </summary>
        [OperationContract]
        string SaveNoShowAliCreditOrder(string orderNo);

        /// <summary>
        /// Order keeps its capitalized name as the message element, so renaming it changes the wire
        /// contract.
        /// </summary>
        [OperationContract]
        string QunarCheckOut(TUOrderRela uOrderRela, TUOrder Order);

        /// <summary>
        /// xftotalcout is a plain decimal, unlike the nullable payment amounts, so it cannot be
        /// sent empty. Zero is the nearest a caller can express.
        /// </summary>
        [OperationContract]
        string ZhongHuiOrderFlashCheckOut(List<TUOrder> tuorders, decimal xftotalcout);

        /// <summary>
        /// The four analysis reports share one signature and differ only in name. Their Hashtable
        /// values are typed object, so every value placed in them must be serializable or the reply
        /// faults.
        /// </summary>
        [OperationContract]
        List<Hashtable> QueryAnalysisByGuestRpt(THAccounts thaccounts);

        [OperationContract]
        List<Hashtable> QueryAnalysisByMemberRpt(THAccounts thaccounts);

        [OperationContract]
        List<Hashtable> QueryAnalysisByMediRpt(THAccounts thaccounts);

        [OperationContract]
        List<Hashtable> QueryAnalysisByUnitRpt(THAccounts thaccounts);

        /// <summary>
        /// Takes the same ReportInPutPar and returns the same CashFlowDetails list type as
        /// SelectFrontSettlementDetails on IHSettlementService.
        /// </summary>
        [OperationContract]
        IList<CashFlowDetails> SelectCashFlowDetails(ReportInPutPar rip);
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// The generic Balance wrapper of Hashtable rows is serialized as one object, so the
        /// serializer must be able to handle everything it holds.
        /// </summary>
        [OperationContract]
        Balance<Hashtable> SearchAllHAccountsList(THAccounts hAccounts);
    }

    public partial interface IHSettlementService
    {
        [OperationContract]
        IList<CashFlowDetails> SelectFrontSettlementDetails(ReportInPutPar rip);
    }
}
