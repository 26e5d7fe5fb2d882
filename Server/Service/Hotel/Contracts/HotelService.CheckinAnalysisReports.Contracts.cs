/*
 * Declares the account and report query side of the hotel contracts. It covers guest account
 * paging with totals, red-entry accounts, and the summary reports driven by ReportInPutPar. It
 * also covers the maintenance operations for guest, room-type and standard check-in analysis
 * records. The reports share one input model, so a field added to ReportInPutPar is visible to all
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Runtime;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Diagnostics;
using System.ServiceModel.PeerResolvers;
using System.ServiceModel.Security;
using System.ServiceModel.Syndication;
using System.ServiceModel.Web;
using System.Web;
using System.Collections;
using log4net;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Delivery;
using MELREVIO.Server.Models.Dish;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Microphoto;
using MELREVIO.Server.Models.User;
using BusinessDataAccessFacade;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Manager;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Member;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Depot;
using MELREVIO.Server.NewModel.Dish;
using MELREVIO.Server.NewModel.Menu;
using MELREVIO.Server.NewModel.Delivery;
using MELREVIO.Server.NewModel.User;
using MELREVIO.ExternalInterface.QccPos;
using MELREVIO.Server.NewModel.QccPos.ReqRes;
using MELREVIO.ExternalInterface.Alipay;
using MELREVIO.Server.WeixinInterface;
using MELREVIO.Server.NewModel.WeiXinPay;
using MELREVIO.Server.Service.Mjxj;
using MELREVIO.Server.Service.Training;
using MELREVIO.Server.NewModel.QccPos;
using BusinessDataAccessFacade.AlipayBusiness;
using BusinessDataAccessFacade.QccPosBusiness;
using MELREVIO.Server.NewModel.Alipay;
using MELREVIO.Server.Service.Dish;
using MELREVIO.ExternalInterface.QrCode;
using MELREVIO.ExternalInterface.BOC;
using BusinessDataAccessFacade.BOCPay;
using MELREVIO.Server.NewModel.BOCPay;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// Returns a page of Hashtable rows, plus the totals in the out parameter; both travel in
        /// the same reply, and pageUtil goes by value, so changes to it are not returned.
        /// </summary>
        [OperationContract]
        Models.Utils.Page<System.Collections.Hashtable> QueryHAccountsPageByGuest(Models.Hotel.THAccounts hAccounts, Models.Utils.PageUtil pageUtil, out Models.Hotel.HotelGuestAccounts totalsaccounts);

        /// <summary>
        /// Takes a THAccounts filter and returns RedHaccounts rows.
        /// </summary>
        [OperationContract]
        List<RedHaccounts> SelectRedHaccounts(MELREVIO.Server.Models.Hotel.THAccounts acc);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Every report below takes the same ReportInPutPar, so the implementation decides which of
        /// its fields a given report reads.
        /// </summary>
        [OperationContract]
        IList<SalesStaffPerformance> SelectSalesStaffPerformance(ReportInPutPar rip);

        /// <summary>
        /// The unit and Medi bill summaries return the same UnitBillSummary type and differ only by
        /// operation.
        /// </summary>
        [OperationContract]
        IList<UnitBillSummary> SelectUnitBillSummary(ReportInPutPar rip);

        [OperationContract]
        IList<UnitBillSummary> SelectMediBillSummary(ReportInPutPar rip);

        /// <summary>
        /// Despite its name, the result type is MemberConsumptionRankingDetails, the same model as
        /// a member ranking.
        /// </summary>
        [OperationContract]
        IList<MemberConsumptionRankingDetails> SelectUnitDetail(ReportInPutPar rip);

        /// <summary>
        /// The unit and Medi consume summaries also share one result type, UnitConsumeSummary.
        /// </summary>
        [OperationContract]
        IList<UnitConsumeSummary> SelectUnitConsumeSummary(ReportInPutPar rip);

        [OperationContract]
        IList<UnitConsumeSummary> SelectMediConsumeSummary(ReportInPutPar rip);

        /// <summary>
        /// Returns CommChildReport, the row type SelectTHUnitAndMediYSKAcc also returns, though
        /// this one takes ReportInPutPar instead of a Hashtable.
        /// </summary>
        [OperationContract]
        IList<CommChildReport> SelectCommChildReport(ReportInPutPar rip);

        [OperationContract]
        IList<MemberCardSalesReprot> SelectMemberCardSalesReprot(ReportInPutPar rip);

        [OperationContract]
        IList<ReceivingReprot> SelectReceivingReprot(ReportInPutPar rip);
    }

    public partial interface IHSettlementService
    {
        /// <summary>
        /// Belongs to IHSettlementService, yet takes the same ReportInPutPar as the IHotelService
        /// reports.
        /// </summary>
        [OperationContract]
        IList<MemberSettlementMonthReport> SelectMemberSettlementMonthReport(ReportInPutPar rip);
    }

    public partial interface IHCheckinAnalysisByGuestService
    {
        /// <summary>
        /// Search returns typed rows, while delete, update and save each return a string outcome
        /// for one THCheckinAnalysisByGuest.
        /// </summary>
        [OperationContract]
        List<THCheckinAnalysisByGuest> SearchHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis);

        [OperationContract]
        string DeleteHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis);

        [OperationContract]
        string UpdateHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis);

        [OperationContract]
        string SaveHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis);
    }

    public partial interface IHBusinessService
    {
        /// <summary>
        /// Bulk delete by business date lives on IHBusinessService and takes the analysis models as
        /// filters, one operation per model type.
        /// </summary>
        [OperationContract]
        string DeleteHCheckinAnalysisByBusinessDate(THCheckinAnalysisByGuest analysis);

        [OperationContract]
        string DeleteHCheckinAnalysisByBusinessDateStandand(THCheckinAnalysisByStandand analysis);
    }

    public partial interface IHCheckinAnalysisByRoomtypeService
    {
        /// <summary>
        /// Room-type analysis keeps both single-record delete and delete by business date; both
        /// take the same model and differ only by operation.
        /// </summary>
        [OperationContract]
        List<THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis);

        [OperationContract]
        string UpdateHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis);

        [OperationContract]
        string SaveHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis);

        [OperationContract]
        string DeleteHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis);

        [OperationContract]
        string DeleteHCheckinAnalysisByRoomtypeByBusinessDate(THCheckinAnalysisByRoomtype analysis);
    }

    public partial interface IHCheckinAnalysisbyStandandServive
    {
        /// <summary>
        /// The standard analysis contract's save operation is declared with the event contracts,
        /// and both declarations merge into one interface.
        /// </summary>
        [OperationContract]
        List<THCheckinAnalysisByStandand> SearchHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis);

        [OperationContract]
        string DeleteHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis);

        [OperationContract]
        string UpdateHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis);
    }
}
