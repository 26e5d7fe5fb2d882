// MemberConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class MemberConnect
    {
        /// <summary>
        /// Both arguments go through Conv.To and are sent to ComputePresnetMoney on
        /// IMemberConsumeService under "MemberService". The decimal comes from the server, so this
        /// method does no arithmetic itself.
        /// </summary>
        public static decimal ComputePresnetMoney(decimal rechargeMoney, int cardId)
        {
            return Conv.To<decimal>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, decimal>("MemberService", c => c.ComputePresnetMoney(Conv.To<decimal>(rechargeMoney), Conv.To<int>(cardId))));
        }

        /// <summary>
        /// Sends the point exchange rule to DeletePointExchangeRuleActivivies and returns the
        /// server's string reply.
        /// </summary>
        public static string DeletePointExchangeRuleActivivies(Model.MemberService.TMPointExchangeRule mTMPointExchangeRule)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, string>("MemberService", c => c.DeletePointExchangeRuleActivivies(Conv.To<Model.MemberService.TMPointExchangeRule>(mTMPointExchangeRule))));
        }

        /// <summary>
        /// Unpacks the model into three arguments. TMActivities goes as it stands, while the
        /// present-rule and store-value-mode lists are converted to the service's list types. The
        /// model's properties are read inside the lambda, so the model must not be null when
        /// ServiceInvoker runs it.
        /// </summary>
        public static string DeleteRechargeActivivies(Model.Member.MemberRechargeRuleModel mTMActivities)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, string>("MemberService", c => c.DeleteRechargeActivivies(mTMActivities.TMActivities, Conv.To<List<Model.MemberService.TMAmountPresentRule>>(mTMActivities.TmAmountPresentRuleList), Conv.To<List<Model.MemberService.TMStoreValueMode>>(mTMActivities.TmStoreValueModeList))));
        }

        /// <summary>
        /// The server returns each activity as a dictionary of fields rather than as a typed
        /// object. ToPointExchangeModels builds the point exchange models from that list, and
        /// QueryTmPointExchangeRule uses the same mapping.
        /// </summary>
        public static ObservableCollection<Model.Member.MemberPointExchangeModel> QueryEffectiveTMActivities(Model.HotelService.TMActivities mTMActivities)
        {
            return ToPointExchangeModels(ServiceInvoker.Call<Model.MemberService.ITMActivitiesService, List<Dictionary<object, object>>>("MemberService", c => c.QueryEffectiveTMActivities(Conv.To<Model.HotelService.TMActivities>(mTMActivities))));
        }

        /// <summary>
        /// The reply is the same kind of dictionary list as in QueryEffectiveTMActivities, but
        /// ToRechargeRuleModels maps it into recharge rule models. That is the type
        /// SaveRechargeActivivies and DeleteRechargeActivivies take back.
        /// </summary>
        public static ObservableCollection<Model.Member.MemberRechargeRuleModel> QueryTMActivities(Model.HotelService.TMActivities mTMActivities)
        {
            return ToRechargeRuleModels(ServiceInvoker.Call<Model.MemberService.ITMActivitiesService, List<Dictionary<object, object>>>("MemberService", c => c.QueryTMActivities(Conv.To<Model.HotelService.TMActivities>(mTMActivities))));
        }

        /// <summary>
        /// Calls a different service, ITMPointExchangeRuleService, but feeds its dictionary rows to
        /// the same ToPointExchangeModels mapping, so both queries yield the same model type.
        /// </summary>
        public static ObservableCollection<Model.Member.MemberPointExchangeModel> QueryTmPointExchangeRule(Model.HotelService.TMActivities mTMActivities)
        {
            return ToPointExchangeModels(ServiceInvoker.Call<Model.MemberService.ITMPointExchangeRuleService, List<Dictionary<object, object>>>("MemberService", c => c.QueryTmPointExchangeRule(Conv.To<Model.HotelService.TMActivities>(mTMActivities))));
        }

        /// <summary>
        /// Paging needs two type changes. The client's UserService PageUtil is converted to the
        /// RoomModels PageUtil that the operation takes, and the server's ServerPage reply is
        /// converted into the client's DataPage.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.TMemberCardConsume> QueryTuMembeCardConsume(Model.MemberService.TUMember tuMember, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.TMemberCardConsume>>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, ServerPage<Model.HotelService.TMemberCardConsume>>("MemberService", c => c.QueryTuMembeCardConsume(Conv.To<Model.MemberService.TUMember>(tuMember), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Sends the exchange log and the member together in one call to
        /// SaveMPointExchLogAndMinusPoint. SaveMPointExchangeLog sends the log alone and replies
        /// with a bool, while this method replies with a string.
        /// </summary>
        public static string SaveMPointExchLogAndMinusPoint(Model.HotelService.TMPointExchangeLog mPointExchangeLog, Model.MemberService.TUMember tuMember)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, string>("MemberService", c => c.SaveMPointExchLogAndMinusPoint(Conv.To<Model.HotelService.TMPointExchangeLog>(mPointExchangeLog), Conv.To<Model.MemberService.TUMember>(tuMember))));
        }

        /// <summary>
        /// Goes to IMPointExchangeLogService rather than IMemberConsumeService and returns the
        /// server's bool.
        /// </summary>
        public static bool SaveMPointExchangeLog(Model.HotelService.TMPointExchangeLog mPointExchangeLog)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.MemberService.IMPointExchangeLogService, bool>("MemberService", c => c.SaveMPointExchangeLog(Conv.To<Model.HotelService.TMPointExchangeLog>(mPointExchangeLog))));
        }

        /// <summary>
        /// The client method name ends in "log", but the operation called is SaveMPromotionLog, so
        /// that mapping must be kept if either side changes.
        /// </summary>
        public static bool SaveMPromotionlog(Model.HotelService.TMPromotionLog mPromotionLog)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, bool>("MemberService", c => c.SaveMPromotionLog(Conv.To<Model.HotelService.TMPromotionLog>(mPromotionLog))));
        }

        /// <summary>
        /// Named SavePointLog here, but it calls SaveMPointLog on IMPointLogService and returns its
        /// bool.
        /// </summary>
        public static bool SavePointLog(Model.HotelService.TMPointLog mPointLog)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.MemberService.IMPointLogService, bool>("MemberService", c => c.SaveMPointLog(Conv.To<Model.HotelService.TMPointLog>(mPointLog))));
        }

        /// <summary>
        /// Sends five parts of the model: the activity, the current present-rule and
        /// store-value-mode lists, and the two matching delete lists. Additions, edits and removals
        /// of rule rows therefore travel in one call.
        /// </summary>
        public static string SaveRechargeActivivies(Model.Member.MemberRechargeRuleModel mTMActivities)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, string>("MemberService", c => c.SaveRechargeActivivies(mTMActivities.TMActivities, Conv.To<List<Model.MemberService.TMAmountPresentRule>>(mTMActivities.TmAmountPresentRuleList), Conv.To<List<Model.MemberService.TMStoreValueMode>>(mTMActivities.TmStoreValueModeList), Conv.To<List<Model.MemberService.TMAmountPresentRule>>(mTMActivities.TmAmountPresentRuleDeleteList), Conv.To<List<Model.MemberService.TMStoreValueMode>>(mTMActivities.TmStoreValueModeDeleteList))));
        }

        /// <summary>
        /// The log object itself is the search argument. The server's typed List passes through
        /// Conv.To into a List of the same type.
        /// </summary>
        public static List<Model.HotelService.TMPointExchangeLog> SearchMPointExchangeLog(Model.HotelService.TMPointExchangeLog mPointExchangeLog)
        {
            return Conv.To<List<Model.HotelService.TMPointExchangeLog>>(ServiceInvoker.Call<Model.MemberService.IMPointExchangeLogService, List<Model.HotelService.TMPointExchangeLog>>("MemberService", c => c.SearchMPointExchangeLog(Conv.To<Model.HotelService.TMPointExchangeLog>(mPointExchangeLog))));
        }

        /// <summary>
        /// Follows the same pattern as SearchMPointExchangeLog, on IMPointLogService.
        /// </summary>
        public static List<Model.HotelService.TMPointLog> SearchMPointLog(Model.HotelService.TMPointLog mPointLog)
        {
            return Conv.To<List<Model.HotelService.TMPointLog>>(ServiceInvoker.Call<Model.MemberService.IMPointLogService, List<Model.HotelService.TMPointLog>>("MemberService", c => c.SearchMPointLog(Conv.To<Model.HotelService.TMPointLog>(mPointLog))));
        }

        /// <summary>
        /// Promotion logs are searched through IMemberConsumeService rather than through a log
        /// service of their own.
        /// </summary>
        public static List<Model.HotelService.TMPromotionLog> SearchMPromotionLog(Model.HotelService.TMPromotionLog mPromotionLog)
        {
            return Conv.To<List<Model.HotelService.TMPromotionLog>>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, List<Model.HotelService.TMPromotionLog>>("MemberService", c => c.SearchMPromotionLog(Conv.To<Model.HotelService.TMPromotionLog>(mPromotionLog))));
        }

        /// <summary>
        /// As in QueryTuMembeCardConsume, converts the PageUtil to the RoomModels type and the
        /// ServerPage to a DataPage. Here the pages carry TMemberCousume rows from
        /// SearchMemberCousume.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TMemberCousume> SearchMemberCousume(Model.MemberService.TUMember tuMember, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TMemberCousume>>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, ServerPage<Model.UserService.TMemberCousume>>("MemberService", c => c.SearchMemberCousume(Conv.To<Model.MemberService.TUMember>(tuMember), Conv.To<Model.RoomModels.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Unlike QueryTMActivities, this search gets typed TMActivities back and only converts the
        /// List into an ObservableCollection, with no mapping into member models.
        /// </summary>
        public static ObservableCollection<Model.HotelService.TMActivities> SearchTMActivities(Model.HotelService.TMActivities mTMActivities)
        {
            return Conv.To<ObservableCollection<Model.HotelService.TMActivities>>(ServiceInvoker.Call<Model.MemberService.ITMActivitiesService, List<Model.HotelService.TMActivities>>("MemberService", c => c.SearchTMActivities(Conv.To<Model.HotelService.TMActivities>(mTMActivities))));
        }

        /// <summary>
        /// Sends the change-card log as the search argument to ITMChangeCardLogService and returns
        /// the List it replies with.
        /// </summary>
        public static List<Model.HotelService.TMChangeCardLog> SearchTMChangeCardLog(Model.HotelService.TMChangeCardLog mTmChangeCardLog)
        {
            return Conv.To<List<Model.HotelService.TMChangeCardLog>>(ServiceInvoker.Call<Model.MemberService.ITMChangeCardLogService, List<Model.HotelService.TMChangeCardLog>>("MemberService", c => c.SearchTMChangeCardLog(Conv.To<Model.HotelService.TMChangeCardLog>(mTmChangeCardLog))));
        }

        /// <summary>
        /// Takes a report parameter object instead of a member and a page. It returns an unpaged
        /// List of card consumption rows, whereas QueryTuMembeCardConsume returns a DataPage.
        /// </summary>
        public static List<Model.HotelService.TMemberCardConsume> SelectTuMembeCardRecord(Model.HotelService.ReportInPutPar rip)
        {
            return Conv.To<List<Model.HotelService.TMemberCardConsume>>(ServiceInvoker.Call<Model.MemberService.IMemberConsumeService, List<Model.HotelService.TMemberCardConsume>>("MemberService", c => c.SelectTuMembeCardRecord(Conv.To<Model.HotelService.ReportInPutPar>(rip))));
        }
    }
}
