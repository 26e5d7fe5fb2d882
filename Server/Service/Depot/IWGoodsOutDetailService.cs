/*
 * Declares a WCF contract for TWGoodsOutDetail records: search returns a typed list, and delete,
 * update and save each return a bool.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Depot;

namespace MELREVIO.Server.Service.Depot
{
    [ServiceContract]
    public interface IWGoodsOutDetailService
    {
        [OperationContract]
        List<TWGoodsOutDetail> SearchWGoodsOutDetail(TWGoodsOutDetail wGoodsOutDetail);
        [OperationContract]
        bool DeleteWGoodsOutDetail(TWGoodsOutDetail wGoodsOutDetail);
        [OperationContract]
        bool UpdateWGoodsOutDetail(TWGoodsOutDetail wGoodsOutDetail);
        [OperationContract]
        bool SaveWGoodsOutDetail(TWGoodsOutDetail wGoodsOutDetail);

        /// <summary>
        /// Returns a String rather than a bool, so the outcome must be read from the returned text.
        /// </summary>
        [OperationContract]
        String UpdateorAddWGoodsOutDetail(TWGoodsOutDetail obj);
    }
}
