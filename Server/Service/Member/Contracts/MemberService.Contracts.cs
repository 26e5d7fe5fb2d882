/*
 * Declares the member-side service contracts: consumption and promotion logs, card changes, member
 * standards, point and point-exchange logs, store-value modes, amount-present rules, activities
 * and point-exchange rules. Most of these interfaces pair a Search operation, which returns a
 * typed list for a filter object, with a Save operation that returns a bool. IMemberConsumeService
 * goes further: it adds paged queries built from a member and a PageUtil, report queries driven by
 * a ReportInPutPar, and save and delete operations for several kinds of activity.
 * ITMActivitiesService is the same partial interface that gains operations in another part, so
 * operation names must stay unique across both parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Consumption;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Member;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.NewModel.BIInterface;
using MELREVIO.Server.Models.Market;
using System.Data;
using MELREVIO.Server.Service.Entities;
using System.Transactions;
using MELREVIO.Server.DataAccess.DataAccess;
using log4net;
using MELREVIO.Server.BusinessDataAccessFacade.IBusiness;
using System.ServiceModel;
using MELREVIO.Server.Service.Member.Impl;

namespace MELREVIO.Server.Service.Member
{
    public partial interface IMemberConsumeService
    {
        [OperationContract]
        List<TMPromotionLog> SearchMPromotionLog(TMPromotionLog mPromotionLog);

        [OperationContract]
        bool SaveMPromotionLog(TMPromotionLog mPromotionLog);

        /// <summary>
        /// Takes both the exchange log entry and a TUMember in a single request. It returns a
        /// string, not the bool that SaveMPromotionLog returns.
        /// </summary>
        [OperationContract]
        string SaveMPointExchLogAndMinusPoint(TMPointExchangeLog mPointExchangeLog, TUMember tuMember);

        /// <summary>
        /// This operation and the two below each take a TUMember plus a PageUtil and return a Page
        /// wrapper around a different row type. SelectTuMembeCardRecord, by contrast, returns an
        /// unpaged list driven by a ReportInPutPar.
        /// </summary>
        [OperationContract]
        Page<TMemberCousume> SearchMemberCousume(TUMember tuMember, PageUtil pageUtil);

        [OperationContract]
        Page<TMemberCardSales> QueryTuMemberSales(TUMember tuMember, PageUtil pageUtil);

        [OperationContract]
        Page<TMemberCardConsume> QueryTuMembeCardConsume(TUMember tuMember, PageUtil pageUtil);

        [OperationContract]
        IList<TMemberCardConsume> SelectTuMembeCardRecord(ReportInPutPar rip);

        [OperationContract]
        String DeletePointExchangeRuleActivivies(TMPointExchangeRule mTMPointExchangeRule);

        [OperationContract]
        IList<Hashtable> QueryTMPointAccrule(TMActivities mTMActivities);

        [OperationContract]
        String DeletePointActivivies(TMAccrule mTMAccrule);

        /// <summary>
        /// Carries the rules and modes to keep alongside separate lists of rules and modes to
        /// delete, so additions and removals travel together with the activity in one request.
        /// </summary>
        [OperationContract]
        String SaveRechargeActivivies(TMActivities mTMActivities, List<TMAmountPresentRule> ruleList, List<TMStoreValueMode> modeList, List<TMAmountPresentRule> deleteRuleList, List<TMStoreValueMode> deleteModeList);

        [OperationContract]
        String DeleteRechargeActivivies(TMActivities mTMActivities, List<TMAmountPresentRule> ruleList, List<TMStoreValueMode> modeList);

        /// <summary>
        /// Takes a single rule and a single mode, unlike DeleteRechargeActivivies, which takes
        /// whole lists along with the activity.
        /// </summary>
        [OperationContract]
        String DeleteRechargeRule(TMAmountPresentRule rule, TMStoreValueMode mode);

        [OperationContract]
        List<TMActivities> QueryColsestAct(TMActivities mTMActivities);

        /// <summary>
        /// Takes only the amount and the card id; the ITMActivitiesService operation
        /// ComputePresnetMoney_Third also takes a hotel code.
        /// </summary>
        [OperationContract]
        decimal ComputePresnetMoney(decimal rechargeMoney, int cardId);

        /// <summary>
        /// The num argument is nullable, so the contract admits a null value alongside the list of
        /// decimal candidates.
        /// </summary>
        [OperationContract]
        decimal GetColsestNum(List<decimal> list, decimal? num);

        /// <summary>
        /// Both ranking queries take the same ReportInPutPar; one returns MemberConsumptionRanking
        /// rows and the other returns MemberConsumptionRankingDetails rows.
        /// </summary>
        [OperationContract]
        IList<MemberConsumptionRanking> QueryMemberConsumptionRanking(ReportInPutPar rip);

        [OperationContract]
        IList<MemberConsumptionRankingDetails> QueryMemberConsumptionRankingDetails(ReportInPutPar rip);
    }

    public partial interface ITMChangeCardLogService
    {
        [OperationContract]
        List<TMChangeCardLog> SearchTMChangeCardLog(TMChangeCardLog mTmChangeCardLog);

        [OperationContract]
        bool SaveTMChangeCardLog(TMChangeCardLog mTmChangeCardLog);
    }

    public partial interface ITMRelationMemberStandardService
    {
        [OperationContract]
        List<TMRelationMemberStandard> SearchTMRelationMemberStandard(TMRelationMemberStandard mTMRelationMemberStandard);

        [OperationContract]
        bool SaveTMRelationMemberStandard(TMRelationMemberStandard mTMRelationMemberStandard);
    }

    public partial interface IMPointLogService
    {
        [OperationContract]
        List<TMPointLog> SearchMPointLog(TMPointLog mPointLog);

        [OperationContract]
        bool SaveMPointLog(TMPointLog mPointLog);
    }

    public partial interface IMPointExchangeLogService
    {
        [OperationContract]
        List<TMPointExchangeLog> SearchMPointExchangeLog(TMPointExchangeLog mPointExchangeLog);

        [OperationContract]
        bool SaveMPointExchangeLog(TMPointExchangeLog mPointExchangeLog);
    }

    public partial interface ITMStoreValueModeService
    {
        [OperationContract]
        List<TMStoreValueMode> SearchTMStoreValueMode(TMStoreValueMode mTMStoreValueMode);
    }

    public partial interface ITMAmountPresentRuleService
    {
        [OperationContract]
        List<TMAmountPresentRule> SearchTMAmountPresentRule(TMAmountPresentRule mTMAmountPresentRule);
    }

    public partial interface ITMActivitiesService
    {
        [OperationContract]
        List<TMActivities> SearchTMActivities(TMActivities mTMActivities);

        [OperationContract]
        IList<Hashtable> QueryTMActivities(TMActivities mTMActivities);

        [OperationContract]
        IList<Hashtable> QueryEffectiveTMActivities(TMActivities mTMActivities);

        [OperationContract]
        bool DeleteTMActivities(TMActivities mTMActivities);

        /// <summary>
        /// Returns a long, unlike every other Save operation in these contracts, which return a
        /// bool.
        /// </summary>
        [OperationContract]
        long SaveTMActivities(TMActivities mTMActivities);
    }

    public partial interface ITMPointExchangeRuleService
    {
        /// <summary>
        /// Filters by a TMActivities object rather than by a TMPointExchangeRule, and returns
        /// Hashtable rows rather than typed rules.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryTmPointExchangeRule(TMActivities mTMActivities);

        [OperationContract]
        List<TMPointExchangeRule> SearchTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule);

        [OperationContract]
        bool DeleteTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule);

        [OperationContract]
        bool SaveTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule);
    }
}
