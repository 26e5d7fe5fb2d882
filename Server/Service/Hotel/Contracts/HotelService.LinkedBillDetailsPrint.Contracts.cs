/*
 * Adds one operation to the partial IPrintDataService contract whose parameters match
 * GetBillDetailsDataSource exactly. The different name is what lets both exist, because WCF
 * rejects two operations with the same name in one contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.ServiceModel;
using MELREVIO.Framework;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Framework.Log4Net;
using MELREVIO.Server.Framework.Log4Net.LoggingType;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.ViewModel.Hotel;
using MELREVIO.Server.Models.ViewModel.System;
using MELREVIO.Server.NewCommon.Utility.SystemHelper;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Common.Enum;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.System;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel.ServiceInterface;
using MELREVIO.Server.Service.Hotel.ServiceInterface.Accounts;
using MELREVIO.Server.ServiceInterface.Hotel;
using MELREVIO.Server.ServiceInterface.Hotel.Analysis;
using MELREVIO.Server.ServiceInterface.Hotel.Analysis.Impl;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        /// <summary>
        /// Returns the same DetailBillPrintModelS type as GetBillDetailsDataSource, so a client can
        /// render either reply with the same code.
        /// </summary>
        [OperationContract]
        DetailBillPrintModelS GetBillDetailsDataSourceByFJ(string id, string hotelCode, string type, string orderNo, int isPrint);
    }
}
