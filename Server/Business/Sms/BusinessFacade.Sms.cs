/*
 * BusinessFacade holds one shared instance of each SMS business class, in static readonly fields
 * typed by interface, so callers reach the implementations through these fields. The instances are
 * built when the class is initialized and are never replaced. The implementations shown keep no
 * fields, so sharing one instance among all callers carries no state between them.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        public static readonly global::MELREVIO.Server.Business.Sms.ISFieldBusiness SFieldBusiness = new global::MELREVIO.Server.Business.Sms.Impl.SFieldBusiness();
        public static readonly global::MELREVIO.Server.Business.Sms.ISQueueBusiness SQueueBusiness = new global::MELREVIO.Server.Business.Sms.Impl.SQueueBusiness();
        public static readonly global::MELREVIO.Server.Business.Sms.ISRegisterInfoBusiness SRegisterInfoBusiness = new global::MELREVIO.Server.Business.Sms.Impl.SRegisterInfoBusiness();
        public static readonly global::MELREVIO.Server.Business.Sms.ISTempletContentBusiness STempletContentBusiness = new global::MELREVIO.Server.Business.Sms.Impl.STempletContentBusiness();
        public static readonly global::MELREVIO.Server.Business.Sms.IStempletBusiness StempletBusiness = new global::MELREVIO.Server.Business.Sms.Impl.StempletBusiness();
    }
}
