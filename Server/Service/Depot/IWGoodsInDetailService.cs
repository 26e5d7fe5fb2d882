/*
 * Declares a WCF contract for TWGoodsInDetail records: search returns a typed list, and delete,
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
    public interface IWGoodsInDetailService
    {
        /// <summary>
        /// Takes one TWGoodsInDetail and returns a list of the same type; the contract fixes no
        /// rule for how the argument's fields narrow the result.
        /// </summary>
        [OperationContract]
        List<TWGoodsInDetail> SearchWGoodsInDetail(TWGoodsInDetail wGoodsInDetail);
        [OperationContract]
        bool DeleteWGoodsInDetail(TWGoodsInDetail wGoodsInDetail);
        [OperationContract]
        bool UpdateWGoodsInDetail(TWGoodsInDetail wGoodsInDetail);
        [OperationContract]
        bool SaveWGoodsInDetail(TWGoodsInDetail wGoodsInDetail);

        [OperationContract]
        String UpdateorAddWGoodsInDetail(TWGoodsInDetail obj);
    }
}
