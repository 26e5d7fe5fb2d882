/*
 * Gathers the order-area business services as static fields of BusinessFacade, one instance per
 * implementation class. Each instance is created once, when the class's static fields are
 * initialised, and is shared by every caller for the life of the process. Each field is typed as
 * its interface, so callers reach only the members declared on it. Because those interfaces are
 * partial, a field also exposes members declared in other files, such as the in-house guest
 * searches. Swapping an implementation means changing only its initialiser here.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        /// <summary>
        /// Every service here is one object used by all callers at once, so implementations must
        /// not keep per-call data in instance fields. The ones shown keep only a constant and a
        /// static read-only array.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IJkGuestBusiness JkGuestBusiness = new global::MELREVIO.Server.Business.User.Impl.JkGuestBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IRoomOrderBusiness RoomOrderBusiness = new global::MELREVIO.Server.Business.User.Impl.RoomOrderBusiness();
        public static readonly global::MELREVIO.Server.Business.User.ITGuestInfoBusiness TGuestInfoBusiness = new global::MELREVIO.Server.Business.User.Impl.TGuestInfoBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUBreakfastVoucherBusiness UBreakfastVoucherBusiness = new global::MELREVIO.Server.Business.User.Impl.UBreakfastVoucherBusiness();
        /// <summary>
        /// Through this field callers reach both the log CRUD members and IsExistCertype, whose
        /// accepted codes are held in a static array of the class.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUCheckInLogBusiness UCheckInLogBusiness = new global::MELREVIO.Server.Business.User.Impl.UCheckInLogBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUClockBusiness UClockBusiness = new global::MELREVIO.Server.Business.User.Impl.UClockBusiness();
        /// <summary>
        /// This one instance serves both the plain guest archive members and the in-house and paged
        /// searches, since UGuestBusiness is split over two files. The save returns a long, and the
        /// update passes archives_no.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUGuestBusiness UGuestBusiness = new global::MELREVIO.Server.Business.User.Impl.UGuestBusiness();
        /// <summary>
        /// Goods searches through this field include the whole end day of the storage range.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUGuestsGoodsManagementBusiness UGuestsGoodsManagementBusiness = new global::MELREVIO.Server.Business.User.Impl.UGuestsGoodsManagementBusiness();
        /// <summary>
        /// Gives callers SaveUHistoryOrder_into and the history searches, which return rows with
        /// the highest id first.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUHistoryOrderBusiness UHistoryOrderBusiness = new global::MELREVIO.Server.Business.User.Impl.UHistoryOrderBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IULeaseMangerBusiness ULeaseMangerBusiness = new global::MELREVIO.Server.Business.User.Impl.ULeaseMangerBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUMaleModelBusiness UMaleModelBusiness = new global::MELREVIO.Server.Business.User.Impl.UMaleModelBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUMedRakeBackBusiness UMedRakeBackBusiness = new global::MELREVIO.Server.Business.User.Impl.UMedRakeBackBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUMediBusiness UMediBusiness = new global::MELREVIO.Server.Business.User.Impl.UMediBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUNoteBookBusiness UNoteBookBusiness = new global::MELREVIO.Server.Business.User.Impl.UNoteBookBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUOrderBusiness UOrderBusiness = new global::MELREVIO.Server.Business.User.Impl.UOrderBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUOrderRelaBusiness UOrderRelaBusiness = new global::MELREVIO.Server.Business.User.Impl.UOrderRelaBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUParkingManagementBusiness UParkingManagementBusiness = new global::MELREVIO.Server.Business.User.Impl.UParkingManagementBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUPayMethodBusiness UPayMethodBusiness = new global::MELREVIO.Server.Business.User.Impl.UPayMethodBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUProjectRelaBusiness UProjectRelaBusiness = new global::MELREVIO.Server.Business.User.Impl.UProjectRelaBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUProtocolPriceBusiness UProtocolPriceBusiness = new global::MELREVIO.Server.Business.User.Impl.UProtocolPriceBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUProtocolUnitBusiness UProtocolUnitBusiness = new global::MELREVIO.Server.Business.User.Impl.UProtocolUnitBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUReserveBusiness UReserveBusiness = new global::MELREVIO.Server.Business.User.Impl.UReserveBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IUReserveRoomBusiness UReserveRoomBusiness = new global::MELREVIO.Server.Business.User.Impl.UReserveRoomBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IURoomPriceBusiness URoomPriceBusiness = new global::MELREVIO.Server.Business.User.Impl.URoomPriceBusiness();
        /// <summary>
        /// SearchUTeamPage, reached here, filters teams on their main relation row's state rather
        /// than on a team column.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUTeamBusiness UTeamBusiness = new global::MELREVIO.Server.Business.User.Impl.UTeamBusiness();
        /// <summary>
        /// Companion searches through this field read TUTogetherNew rows and return them mapped to
        /// TUTogether.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.User.IUTogetherBusiness UTogetherBusiness = new global::MELREVIO.Server.Business.User.Impl.UTogetherBusiness();
        public static readonly global::MELREVIO.Server.Business.User.IZmGuestBusiness ZmGuestBusiness = new global::MELREVIO.Server.Business.User.Impl.ZmGuestBusiness();
    }
}
