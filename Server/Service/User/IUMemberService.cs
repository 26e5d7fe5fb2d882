/*
 * WCF contract for TUMember member records and the money side of membership. Besides list,
 * Hashtable and paged queries and the basic writes, it saves or updates a member together with a
 * TUGuest contact in one call. It also handles recharge, card change, password change and point
 * adjustment, with _ThirdParty variants for recharge, member-plus-guest save and points. The save
 * calls return a long while most others return string or bool.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// Amounts in SaveRecharge are decimal, so money values keep exact decimal digits. rechargetype
    /// is a bare int matched against the codes in its summary, which do not include 4.
    /// SaveRecharge_ThirdParty replaces that code with the bool isMoneyOrCard and returns a list of
    /// longs instead of strings.
    /// </summary>
    [ServiceContract]
    public interface IUMemberService
    {
        ///<summary>
        ///查询会员
        ///</summary>
        [OperationContract]
        List<TUMember> SearchUMember(TUMember uMember);

        /// <summary>
        /// 查询Xml
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryUMember(TUMember uMember);

        ///<summary>
        ///保存会员
        ///</summary>
        [OperationContract]
        long SaveUMember(TUMember uMember);

        ///<summary>
        ///更新会员
        ///</summary>
        [OperationContract]
        bool UpdateUMember(TUMember uMember);

        ///<summary>
        ///删除会员
        ///</summary>
        [OperationContract]
        string DeleteUMember(TUMember uMember);

        ///<summary>
        ///更新or保存会员
        ///</summary>
        [OperationContract]
        string UpdateorAddUMember(MELREVIO.Server.Models.User.TUMember obj);

        /// <summary>
        /// 保存联系人+会员
        /// </summary>
        [OperationContract]
        Int64 SaveUMemberAndUGuest(TUMember tuMember, TUGuest tuGuest);

        /// <summary>
        /// 修改联系人+会员
        /// </summary>
        [OperationContract]
        string UpdateUMemberAndUGuest(TUMember tuMember, TUGuest tuGuest);

        /// <summary>
        /// type:1会员充值，2时长卡充值，3会员充次卡充值,5-同意退卡 6-更换卡号，7-小程序充值验证
        /// </summary>
        [OperationContract]
        List<string> SaveRecharge(TUMember member, decimal rechargeMoney, decimal giftMoney, int rechargetype, string authCode);

        /// <summary>
        /// 第三方接口 会员充值次充值业务
        /// </summary>
        [OperationContract]
        List<long> SaveRecharge_ThirdParty(TUMember member, decimal rechargeMoney, decimal giftMoney, bool isMoneyOrCard);

        /// <summary>
        /// 会员卡挂失
        /// </summary>
        [OperationContract]
        string UpdateChangedCard(TUMember member, string newCardNo, string remark);

        /// <summary>
        ///修改密码
        /// </summary>
        [OperationContract]
        string UpdatePwd(TUMember member, string oldPwd, string newPwd, string okNewPwd, bool isRemOldPwd);

        /// <summary>
        /// Returns untyped Hashtable rows of member history for the given member filter.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryTuMemberHis(TUMember uMember);

        /// <summary>
        /// Returns untyped Hashtable rows of recharge records; the method name is spelled
        /// TuMembeRecharge and must be matched exactly.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryTuMembeRecharge(TUMember uMember);

        /// <summary>
        /// Paged list of members returned as Hashtable rows rather than typed TUMember objects.
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUMemberList(TUMember uMember, PageUtil pageUtil);

        /// <summary>
        /// 第三方接口 保存联系人+会员
        /// </summary>
        [OperationContract]
        Int64 SaveUMemberAndUGuest_ThirdParty(TUMember tuMember, TUGuest tuGuest);

        /// <summary>
        /// 第三方接口 会员积分
        /// </summary>
        [OperationContract]
        bool SaveAddOrMinusPoints(TUMember tuMember,int point,bool flag);


    }
}
