/*
 * Adds the account and statistics business objects to BusinessFacade as static readonly fields.
 * Each one is a single instance, created when the type is initialized and shared by every caller
 * for the life of the process. Any state these objects hold is therefore seen by all requests at
 * once. Within this file the initializers run in the order written. Their order relative to
 * initializers in other partial files of BusinessFacade is not defined, so no constructor here
 * should rely on another facade field already existing.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        /// <summary>
        /// The object that carries the invoice, report and shift methods of the HAccountsBusiness
        /// partial class.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HAccountsBusiness HAccountsBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HAccountsBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HUnitAccountBusiness HUnitAccountBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HUnitAccountBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HAccountBookBusiness HAccountBookBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HAccountBookBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HShiftBusiness HShiftBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HShiftBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HBusinessBusiness HBusinessBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HBusinessBusiness();
        /// <summary>
        /// These analysis objects are separate instances from HAccountsBusiness.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByGuestBusiness HCheckinAnalysisByGuestBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByGuestBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByStandandBusiness HCheckinAnalysisByStandandBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByStandandBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByRoomtypeBusiness HCheckinAnalysisByRoomtypeBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HCheckinAnalysisByRoomtypeBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HRoomTypeStatisticalDetailsBusiness HRoomTypeStatisticalDetailsBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HRoomTypeStatisticalDetailsBusiness();
    }
}
