/*
 * Adds to the shared BusinessFacade one static, read-only service instance per member-area
 * business, each typed by its interface and built once when the class initialises. Callers reach
 * the point, point-exchange, promotion and card-change logs, activities with their store value
 * modes and amount present rules, point exchange rules, member-standard relations, and the member
 * and member-type services through these fields instead of constructing implementations. The last
 * two fields come from the User business namespace although they sit in this member facade.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        public static readonly global::MELREVIO.Server.Business.Member.IMPointExchangeLogBusiness MPointExchangeLogBusiness = new global::MELREVIO.Server.Business.Member.Impl.MPointExchangeLogBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.IMPointLogBusiness MPointLogBusiness = new global::MELREVIO.Server.Business.Member.Impl.MPointLogBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.IMPromationLogBusiness MPromationLogBusiness = new global::MELREVIO.Server.Business.Member.Impl.MPromationLogBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.ITMActivitiesBusiness TMActivitiesBusiness = new global::MELREVIO.Server.Business.Member.Impl.TMActivitiesBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.ITMAmountPresentRuleBusiness TMAmountPresentRuleBusiness = new global::MELREVIO.Server.Business.Member.Impl.TMAmountPresentRuleBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.ITMPointExchangeRuleBusiness TMPointExchangeRuleBusiness = new global::MELREVIO.Server.Business.Member.Impl.TMPointExchangeRuleBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.ITMRelationMemberStandardBusiness TMRelationMemberStandardBusiness = new global::MELREVIO.Server.Business.Member.Impl.TMRelationMemberStandardBusiness();
        public static readonly global::MELREVIO.Server.Business.Member.ITMStoreValueModeBusiness TMStoreValueModeBusiness = new global::MELREVIO.Server.Business.Member.Impl.TMStoreValueModeBusiness();
        /// <summary>
        /// The Tm casing here differs from TM in the sibling fields; the name must match the
        /// declared interface and class exactly.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Member.ITmChangeCardLogBusiness TmChangeCardLogBusiness = new global::MELREVIO.Server.Business.Member.Impl.TmChangeCardLogBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUMemberBusiness UMemberBusiness = new global::MELREVIO.Server.Business.User.Impl.UMemberBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUMemberTypeBusiness UMemberTypeBusiness = new global::MELREVIO.Server.Business.User.Impl.UMemberTypeBusiness();
    }
}
