/*
 * Declares five partial WCF contracts for SMS data that share one shape. Search returns typed
 * models, Query returns rows as Hashtable, and Delete, Update and Save report success as bool. The
 * same model type is passed to every operation of a contract. ISQueueService adds paged search,
 * reading and updating of hotel signs, and resending of a queue entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Pms.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;
using MELREVIO.Server.Service.Sms.Impl;

namespace MELREVIO.Server.Service.Sms
{
    public partial interface ISFieldService
    {
        [OperationContract]
        List<TSField> SearchSField(TSField sField);

        /// <summary>
        /// Hashtable rows carry untyped values, so callers read them by key and cast.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QuerySField(TSField sField);

        /// <summary>
        /// Apart from a fault, a false result is the only failure signal; no reason is returned.
        /// </summary>
        [OperationContract]
        bool DeleteSField(TSField sField);

        [OperationContract]
        bool UpdateSField(TSField sField);

        [OperationContract]
        bool SaveSField(TSField sField);
    }

    public partial interface ISQueueService
    {
        /// <summary>
        /// This is the only operation here that takes a PageUtil and returns a Page&lt;TSQueue&gt;
        /// instead of a List.
        /// </summary>
        [OperationContract]
        Page<TSQueue> SearchSQueue(TSQueue sQueue, PageUtil pageUtil);

        /// <summary>
        /// Reads and writes THHotel records rather than TSQueue, even though it is declared on the
        /// queue contract.
        /// </summary>
        [OperationContract]
        List<THHotel> SeachHotelSign(THHotel hHotel);

        [OperationContract]
        bool UpdateHotelSign(THHotel hHotel);

        [OperationContract]
        IList<Hashtable> QuerySQueue(TSQueue sQueue);

        [OperationContract]
        bool DeleteSQueue(TSQueue sQueue);

        [OperationContract]
        bool UpdateSQueue(TSQueue sQueue);

        [OperationContract]
        bool SaveSQueue(TSQueue sQueue);

        /// <summary>
        /// Returns nothing, so a caller cannot tell from the result whether the entry was sent.
        /// </summary>
        [OperationContract]
        void SendSmsAngin(TSQueue tsQueue);
    }

    public partial interface IRegisterInfoService
    {
        /// <summary>
        /// Follows the same five-operation pattern as ISFieldService, for TSRegisterInfo.
        /// </summary>
        [OperationContract]
        List<TSRegisterInfo> SearchSRegisterInfo(TSRegisterInfo sRegisterInfo);

        [OperationContract]
        IList<Hashtable> QuerySRegisterInfo(TSRegisterInfo sRegisterInfo);

        [OperationContract]
        bool DeleteSRegisterInfo(TSRegisterInfo sRegisterInfo);

        [OperationContract]
        bool UpdateSRegisterInfo(TSRegisterInfo sRegisterInfo);

        [OperationContract]
        bool SaveSRegisterInfo(TSRegisterInfo sRegisterInfo);
    }

    public partial interface ISTempletService
    {
        [OperationContract]
        List<TSTemplet> SearchSTemplet(TSTemplet sTemplet);

        [OperationContract]
        IList<Hashtable> QuerySTemplet(TSTemplet sTemplet);

        [OperationContract]
        bool DeleteSTemplet(TSTemplet sTemplet);

        [OperationContract]
        bool UpdateSTemplet(TSTemplet sTemplet);

        [OperationContract]
        bool SaveSTemplet(TSTemplet sTemplet);
    }

    public partial interface ISTempletContentService
    {
        [OperationContract]
        List<TSTempletcontent> SearchSTempletContent(TSTempletcontent sTempletcontent);

        /// <summary>
        /// The fully qualified Hashtable here is the same System.Collections type used elsewhere.
        /// </summary>
        [OperationContract]
        IList<System.Collections.Hashtable> QuerySTempletContent(TSTempletcontent sTempletcontent);

        [OperationContract]
        bool DeleteSTempletContent(TSTempletcontent sTempletcontent);

        [OperationContract]
        bool UpdateSTempletContent(TSTempletcontent sTempletcontent);

        [OperationContract]
        bool SaveSTempletContent(TSTempletcontent sTempletcontent);
    }
}
