/*
 * WCF contract for TUMedRakeBack room rebate history. It offers typed list and page searches, plus
 * a query and a paged query whose filter is itself a Hashtable. Save and update return bool, while
 * delete and update-or-add return string.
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
    [ServiceContract]
    public interface IUMedRakeBackService
    {
        ///<summary>
        ///查询客房历史返利
        ///</summary>
        [OperationContract]
        List<TUMedRakeBack> SearchUMedRakeBack(TUMedRakeBack uMedRakeBack);

        /// <summary>
        /// 查询Page
        /// </summary>
        [OperationContract]
        Page<TUMedRakeBack> SearchUMedRakeBackPage(TUMedRakeBack uMedRakeBack, PageUtil pageUtil);

        /// <summary>
        /// Takes a Hashtable filter instead of the model, so criteria are keyed by string and are
        /// not checked at compile time.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUMedRakeBack(Hashtable hasTable);

        /// <summary>
        /// 查询Page
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUMedRakeBackPage(Hashtable hasTable, PageUtil pageUtil);

        ///<summary>
        ///删除客房历史返利
        ///</summary>
        [OperationContract]
        string DeleteUMedRakeBack(TUMedRakeBack uMedRakeBack);

        ///<summary>
        ///更新客房历史返利
        ///</summary>
        [OperationContract]
        bool UpdateUMedRakeBack(TUMedRakeBack uMedRakeBack);

        ///<summary>
        ///保存客房历史返利
        ///</summary>
        [OperationContract]
        bool SaveUMedRakeBack(TUMedRakeBack uMedRakeBack);

        /// <summary>
        /// Either updates or adds in one call and returns a string, like DeleteUMedRakeBack, rather
        /// than the bool returned by save and update.
        /// </summary>
        [OperationContract]
        string UpdateorAddUMedRakeBack(TUMedRakeBack uMedRakeBack);
    }
}
