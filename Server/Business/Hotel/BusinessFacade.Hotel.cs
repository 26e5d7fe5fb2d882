/*
 * Holds one shared instance of each hotel business class as a static field of the facade, so every
 * caller reaches the same object instead of creating its own. The fields are set by static
 * initializers when the facade type is initialized, in the order they appear in this file. The
 * last field reuses an earlier instance, so that order matters. A nested static class gives a
 * second name for an existing business instance. Because the instances are shared, any state a
 * business class keeps is seen by all callers.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        /// <summary>
        /// Each field's type is written with global:: so the path resolves from the root namespace,
        /// whatever else in scope shares a name. The fields carry their types' own names, which
        /// makes a short name ambiguous to a reader. If any of these constructors throws, type
        /// initialization fails and every later use of the facade fails with it.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HHotelBusiness HHotelBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HHotelBusiness();
        /// <summary>
        /// The fields are readonly, so a reference cannot be swapped once initialization is done,
        /// though the object it points to can still change.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HUserBusiness HUserBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HUserBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.UserBusiness UserBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.UserBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HRoleBusiness HRoleBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HRoleBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HRolePermBusiness HRolePermBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HRolePermBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HUserRoleBusiness HUserRoleBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HUserRoleBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HUserHotelBusiness HUserHotelBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HUserHotelBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HPermissionBusiness HPermissionBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HPermissionBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HLinkBusiness HLinkBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HLinkBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HDeptBusiness HDeptBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HDeptBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEmplBusiness HEmplBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEmplBusiness();
        /// <summary>
        /// BankAccountBusiness has no interface, so the field is typed to the class itself and
        /// built through its implicit parameterless constructor.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.BankAccountBusiness BankAccountBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.BankAccountBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HSysConstantBusiness HSysConstantBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HSysConstantBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HSettlementBusiness HSettlementBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HSettlementBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HStandardBusiness HStandardBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HStandardBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HMessageBusiness HMessageBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HMessageBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HInvoiceRecordsBusiness HInvoiceRecordsBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HInvoiceRecordsBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HBillNoMaintenanceBusiness HBillNoMaintenanceBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HBillNoMaintenanceBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HBillRelatedBusiness HBillRelatedBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HBillRelatedBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HPrintHistoryBusiness HPrintHistoryBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HPrintHistoryBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HUpdateLogBusiness HUpdateLogBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HUpdateLogBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HXmlUpdownBusiness HXmlUpdownBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HXmlUpdownBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HBlobBusiness HBlobBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HBlobBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HObjBlobBusiness HObjBlobBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HObjBlobBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HPhoneBusiness HPhoneBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HPhoneBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HGuestcontrolBusiness HGuestcontrolBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HGuestcontrolBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HPoliceinterfaceBusiness HPoliceinterfaceBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HPoliceinterfaceBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HSysHzBusiness HSysHzBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HSysHzBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HBusinessRemarkBusiness HBusinessRemarkBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HBusinessRemarkBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEventMainBusiness HEventMainBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEventMainBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEventTargetBusiness HEventTargetBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEventTargetBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEventRoomPriceBusiness HEventRoomPriceBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEventRoomPriceBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEventPointExchRoomBusiness HEventPointExchRoomBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEventPointExchRoomBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HEventPointExchRoomLogBusiness HEventPointExchRoomLogBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HEventPointExchRoomLogBusiness();
        /// <summary>
        /// Must stay above ISerialNoBusiness: static field initializers in one declaration run in
        /// text order, and the later field copies this field's value.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.SerialNoBusiness SerialNoBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.SerialNoBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.RegisterCodeBusiness RegisterCodeBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.RegisterCodeBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HYserverClicentBusiness HYserverClicentBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HYserverClicentBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HCreditSettleRecordBusiness HCreditSettleRecordBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HCreditSettleRecordBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HeBusiness HeBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HeBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.CommonMBusiness CommonMBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.CommonMBusiness();
        /// <summary>
        /// Assigns the same SerialNoBusiness object, not a new one, so code holding the interface
        /// and code holding the class share one instance. If this line were moved above
        /// SerialNoBusiness, it would read that field before it is set and get null.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.ISerialNoBusiness ISerialNoBusiness = SerialNoBusiness;

        /// <summary>The data-access view reached through the business facade.</summary>
        public static class DataAccessFacade
        {
            /// <summary>
            /// This is a getter, not a stored field, so each read returns whatever
            /// HAccountsBusiness holds at that moment. The Dao name and the Business name therefore
            /// reach one object.
            /// </summary>
            public static global::MELREVIO.Server.Business.Hotel.Impl.HAccountsBusiness HAccountsDao { get { return HAccountsBusiness; } }
        }
    }
}
