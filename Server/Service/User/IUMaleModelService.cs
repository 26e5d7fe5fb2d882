/*
 * WCF contract over TUMaleModel records: a typed list search, an untyped Hashtable query, and
 * delete, update and save, each returning bool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// Each operation takes a single TUMaleModel and nothing else, so any criteria must be carried
    /// inside that model.
    /// </summary>
    [ServiceContract]
    public interface IUMaleModelService
    {
        ///<summary>
        ///查询系统会员男式实体表
        ///</summary>
        [OperationContract]
        List<TUMaleModel> SearchUMaleModel(TUMaleModel uMaleModel);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUMaleModel(TUMaleModel uMaleModel);

        ///<summary>
        ///删除系统会员男式实体表
        ///</summary>
        [OperationContract]
        bool DeleteUMaleModel(TUMaleModel uMaleModel);

        ///<summary>
        ///更新系统会员男式实体表
        ///</summary>
        [OperationContract]
        bool UpdateUMaleModel(TUMaleModel uMaleModel);

        ///<summary>
        ///保存系统会员男式实体表
        ///</summary>
        [OperationContract]
        bool SaveUMaleModel(TUMaleModel uMaleModel);
    }
}
