/*
 * Adds three print data-source operations to the partial IPrintDataService contract. Each takes a
 * string id and a hotel code, and each answers with a freshly serialized print model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Marketing;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Business;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models;
using MELREVIO.Server.NewModel.Hotel.StorageModel;
using MELREVIO.Server.NewCommon.Utilities;
using System.ServiceModel.Web;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        [OperationContract]
        GoodsInPrintModelS GetGoodInDataSource(string id, string hotelCode);

        [OperationContract]
        GoodsInPrintModelS GetGoodOutDataSource(string id, string hotelCode);

        /// <summary>
        /// type, orderNo and isPrint become message element names, so renaming any of them changes
        /// the wire contract for existing clients.
        /// </summary>
        [OperationContract]
        DetailBillPrintModelS GetBillDetailsDataSource(string id, string hotelCode, string type, string orderNo, int isPrint);
    }
}
