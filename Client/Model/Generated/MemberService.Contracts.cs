// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.MemberService
{
    /// <summary>
    /// WCF builds the action and message names from this Name and Namespace, not from the C#
    /// interface name, so both must stay exactly as the server declares them for calls to reach it.
    /// </summary>
    [ServiceContract(Name = "IMPointExchangeLogService", Namespace = "http://tempuri.org/")]
    public interface IMPointExchangeLogService
    {
        /// <summary>
        /// Operation names come from the method names, and the log entry is a data contract from
        /// Model.HotelService; the bool is the server's answer as sent.
        /// </summary>
        [OperationContract]
        bool SaveMPointExchangeLog(Model.HotelService.TMPointExchangeLog mPointExchangeLog);

        /// <summary>
        /// The same log type serves as the search argument, and matching entries come back as a
        /// List.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.TMPointExchangeLog> SearchMPointExchangeLog(Model.HotelService.TMPointExchangeLog mPointExchangeLog);

    }

    /// <summary>
    /// Same save-and-search shape as IMPointExchangeLogService, over a different log type.
    /// </summary>
    [ServiceContract(Name = "IMPointLogService", Namespace = "http://tempuri.org/")]
    public interface IMPointLogService
    {
        [OperationContract]
        bool SaveMPointLog(Model.HotelService.TMPointLog mPointLog);

        [OperationContract]
        List<Model.HotelService.TMPointLog> SearchMPointLog(Model.HotelService.TMPointLog mPointLog);

    }

    [ServiceContract(Name = "IMemberConsumeService", Namespace = "http://tempuri.org/")]
    public interface IMemberConsumeService
    {
        /// <summary>
        /// Only the amount and the card id are sent; the decimal returned is computed on the
        /// server.
        /// </summary>
        [OperationContract]
        decimal ComputePresnetMoney(decimal rechargeMoney, int cardId);

        [OperationContract]
        string DeletePointExchangeRuleActivivies(Model.MemberService.TMPointExchangeRule mTMPointExchangeRule);

        /// <summary>
        /// The rule and mode lists travel in the same call as the activity, and the meaning of the
        /// string reply is set by the server.
        /// </summary>
        [OperationContract]
        string DeleteRechargeActivivies(Model.HotelService.TMActivities mTMActivities, List<Model.MemberService.TMAmountPresentRule> ruleList, List<Model.MemberService.TMStoreValueMode> modeList);

        /// <summary>
        /// ServerPage comes from Model.ServiceConnect; RoomConnect's paged calls show it being
        /// turned into a client DataPage with Conv.To.
        /// </summary>
        [OperationContract]
        ServerPage<Model.HotelService.TMemberCardConsume> QueryTuMembeCardConsume(Model.MemberService.TUMember tuMember, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        string SaveMPointExchLogAndMinusPoint(Model.HotelService.TMPointExchangeLog mPointExchangeLog, Model.MemberService.TUMember tuMember);

        [OperationContract]
        bool SaveMPromotionLog(Model.HotelService.TMPromotionLog mPromotionLog);

        /// <summary>
        /// Unlike DeleteRechargeActivivies, this takes two further lists named for deletion, so
        /// rules and modes to keep and to remove reach the server in one call.
        /// </summary>
        [OperationContract]
        string SaveRechargeActivivies(Model.HotelService.TMActivities mTMActivities, List<Model.MemberService.TMAmountPresentRule> ruleList, List<Model.MemberService.TMStoreValueMode> modeList, List<Model.MemberService.TMAmountPresentRule> deleteRuleList, List<Model.MemberService.TMStoreValueMode> deleteModeList);

        [OperationContract]
        List<Model.HotelService.TMPromotionLog> SearchMPromotionLog(Model.HotelService.TMPromotionLog mPromotionLog);

        [OperationContract]
        ServerPage<Model.UserService.TMemberCousume> SearchMemberCousume(Model.MemberService.TUMember tuMember, Model.RoomModels.PageUtil pageUtil);

        [OperationContract]
        List<Model.HotelService.TMemberCardConsume> SelectTuMembeCardRecord(Model.HotelService.ReportInPutPar rip);

    }

    [ServiceContract(Name = "ITMActivitiesService", Namespace = "http://tempuri.org/")]
    public interface ITMActivitiesService
    {
        /// <summary>
        /// Rows come back as Dictionary&lt;object, object&gt;, so callers read values by key, as
        /// RoomConnect's Cell helper does for room rows.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryEffectiveTMActivities(Model.HotelService.TMActivities mTMActivities);

        [OperationContract]
        List<Dictionary<object, object>> QueryTMActivities(Model.HotelService.TMActivities mTMActivities);

        /// <summary>
        /// Takes the same argument as the two Query operations, but the reply is typed TMActivities
        /// objects.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.TMActivities> SearchTMActivities(Model.HotelService.TMActivities mTMActivities);

    }

    [ServiceContract(Name = "ITMChangeCardLogService", Namespace = "http://tempuri.org/")]
    public interface ITMChangeCardLogService
    {
        [OperationContract]
        List<Model.HotelService.TMChangeCardLog> SearchTMChangeCardLog(Model.HotelService.TMChangeCardLog mTmChangeCardLog);

    }

    [ServiceContract(Name = "ITMPointExchangeRuleService", Namespace = "http://tempuri.org/")]
    public interface ITMPointExchangeRuleService
    {
        [OperationContract]
        List<Dictionary<object, object>> QueryTmPointExchangeRule(Model.HotelService.TMActivities mTMActivities);

    }
}
