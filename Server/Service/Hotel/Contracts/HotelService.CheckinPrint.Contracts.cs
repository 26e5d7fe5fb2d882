/*
 * Supplies the print data sources for team summaries and for individual and team check-in forms,
 * each looked up by id and hotel code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess.Hotel.Impl;
using MELREVIO.Server.Models.Backup;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Callback.Impl;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Hotel;
using log4net;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.CashiersDesk;
using System.Web.Script.Serialization;
using MELREVIO.Server.Models.Permission;
using MELREVIO.Server.Models.BaiduLoginSSO;
using AlipayX;
using AlipayF2FRequest = AlipayX.Model.AlipayTradePayRequest;
using AlipayF2FResult = AlipayX.Model.Z_AlipayTradePayResult;
using AlipayF2FPayResult = AlipayX.Model.Z_AlipayTradePayResult;
using AlipayF2FRefundResult = AlipayX.Model.Z_AlipayTradeRefundResult;
using AlipayF2FQueryResult = AlipayX.Model.Z_AlipayTradeQueryResult;
using MELREVIO.Server.NewCommon.Http;
using MELREVIO.Server.Models.Pay;
using Wecard;
using MELREVIO.Server.Model.Recharge;
using F2FPAYWebAPI;
using CrmService.Services.Utilities.Network.Http;
using AopSdk;
using System.Data;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Package;
using MELREVIO.Server.NewModel.AtReceptionRoom;
using Quartz;
using Quartz.Impl;
using System.Xml.Serialization;
using System.Web;
using MELREVIO.Server.NewModel.FileModel;
using System.Security.Cryptography;
using PMSForDorreRio;
using MELREVIO.Server.Jobs.Station;
using MELREVIO.Server.Jobs.NFCcard.Rules.Observer.Impl;
using MELREVIO.Server.NewModel.Finance;
using System.ServiceModel.Activation;
using MELREVIO.Server.NewModel.Cis;
using MELREVIO.Server.NewCommon.ActiveMQ;
using Apache.NMS.Util;
using Apache.NMS;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        /// <summary>
        /// The type string chooses the team summary variant; its accepted values are decided by the
        /// implementation.
        /// </summary>
        [OperationContract]
        TeamSummarizingPrintModelS GetTeamSummarizingDataSource(string id, string hotelCode, string type);

        /// <summary>
        /// The ismake flag is passed through to the implementation; both check-in sources return
        /// CheckInPrintModelS, so one print layout model serves single and team forms.
        /// </summary>
        [OperationContract]
        CheckInPrintModelS GetCheckinPrintDataSource(string id, string hotelcode, bool ismake);

        /// <summary>
        /// Same parameters and result as the single check-in source, but a separate operation, so
        /// the caller picks team output by calling this one.
        /// </summary>
        [OperationContract]
        CheckInPrintModelS GetCheckinTeamPrintDataSource(string id , string hotelcode,bool ismake);
    }
}
