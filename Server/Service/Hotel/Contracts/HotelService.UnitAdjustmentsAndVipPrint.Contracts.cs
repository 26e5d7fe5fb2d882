/*
 * Declares a unit-account save on IHAccounts and four print data operations on IPrintDataService,
 * both implemented by HotelService. Each print operation takes a record id and a hotel code and
 * returns its own print model type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Authentication;
using System.ServiceModel;
using System.Transactions;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Enums;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Models;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Custom;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Service.Custom;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.Hotel.BO;
using CashRegisterManagement.DataBase.Common.Utils;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// flag and info travel as plain strings next to the account, so the contract itself places
        /// no limit on their values.
        /// </summary>
        [OperationContract]
        String SaveUnitRichHAccounts(THUnitAccount hAccounts, String flag,String info);
    }

    public partial interface IPrintDataService
    {
        [OperationContract]
        VipRegistrationPrintModelS GetVIPRegistrationDataSource(string id, string hotelCode);

        [OperationContract]
        VipRechargePrintModelS GetVIPRechInDataSource(string id, string hotelCode);

        [OperationContract]
        PointsRedeemPrintModelS GetPointRedeemDataSource(string id, string hotelCode);

        /// <summary>
        /// Besides id and hotelCode, the request carries custom_type, an account count, a decimal
        /// sum and a list of BillInfoS, all serialized into one message.
        /// </summary>
        [OperationContract]
        SettlementPrintModelS GetSettlementDataSource(string id, string hotelCode, int custom_type, int accountCount, decimal accountSum,List<BillInfoS> billsInfo);
    }
}
