/*
 * Declares a WCF contract for TWAllotDetail records: search returns a typed list, while delete,
 * update and save report success as a bool.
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
    public interface IWAllotDetailService
    {
        [OperationContract]
        List<TWAllotDetail> SearchWAllotDetail(TWAllotDetail wAllotDetail);
        [OperationContract]
        bool DeleteWAllotDetail(TWAllotDetail wAllotDetail);
        [OperationContract]
        bool UpdateWAllotDetail(TWAllotDetail wAllotDetail);
        [OperationContract]
        bool SaveWAllotDetail(TWAllotDetail wAllotDetail);

        /// <summary>
        /// Returns a String rather than a bool, so callers must read the outcome from that text.
        /// </summary>
        [OperationContract]
        String UpdateorAddWAllotDetail(TWAllotDetail obj);
    }
}
