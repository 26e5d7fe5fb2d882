/*
 * Adds the sale operation to the partial IWGoodsStoreService; its other operations are declared in
 * the contracts file, and both parts compile into one WCF contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Kitchen;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Business.BusinessFacade;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Interface.Kitchen;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Reprot;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Front;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.NewCommon.Real;
using MELREVIO.Server.Service.Depot.Impl;

namespace MELREVIO.Server.Service.Depot
{
    public partial interface IWGoodsStoreService
    {
        /// <summary>
        /// Returns void, so outTotalMoney and saleid reach the caller only through the out
        /// parameters, which WCF carries back in the reply message.
        /// </summary>
        [OperationContract]
        void GoodsSale(string warehouse_code, Models.Depot.TWSale tws, out decimal outTotalMoney, out long saleid);
    }
}
