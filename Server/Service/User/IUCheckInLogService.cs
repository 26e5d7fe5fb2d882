/*
 * WCF contract for TUCheckInLog check-in log records, covering a paged search, a Hashtable list
 * query, save, delete and a combined update-or-add. Delete and update-or-add return strings while
 * save returns bool, so callers must handle two outcome styles.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// QueryUCheckInLog returns untyped Hashtable rows, so the key names form an agreement between
    /// server and client that the compiler does not check.
    /// </summary>
    [ServiceContract]
    public interface IUCheckInLogService
    {
        #region 入住日志

        ///<summary>
        ///查询入住日志
        ///</summary>
        [OperationContract]
        Page<TUCheckInLog> SearchUCheckInLog(TUCheckInLog uCheckInLog, PageUtil pageUtil);

        ///<summary>
        ///删除入住日志
        ///</summary>
        [OperationContract]
        string DeleteUCheckInLog(TUCheckInLog uCheckInLog);

        ///<summary>
        ///更新入住日志
        ///</summary>
        [OperationContract]
        string UpdateorAddUCheckInLog(TUCheckInLog uCheckInLog);

        ///<summary>
        ///查询入住日志XML
        ///</summary>
        [OperationContract]
        IList<Hashtable> QueryUCheckInLog(TUCheckInLog uCheckInLog);

        ///<summary>
        ///保存入住日志
        ///</summary>
        [OperationContract]
        bool SaveUCheckInLog(TUCheckInLog uCheckInLog);

        #endregion
    }
}
