/*
 * Exposes the business objects held by BusinessFacade under Dao names, so callers that expect
 * data-access objects get the same shared instances. Each property reads the facade's field on
 * every access and keeps no state of its own.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    /// <summary>The data-access objects the services reach directly: each is the business object over the same table.</summary>
    public class DataAccessFacade
    {
        /// <summary>
        /// The constructor is protected, so the class is used through its static properties and can
        /// only be built by a subclass.
        /// </summary>
        protected DataAccessFacade()
        {
        }

        public static global::MELREVIO.Server.Business.Hotel.Impl.HAccountsBusiness HAccountsDao { get { return BusinessFacade.HAccountsBusiness; } }

        public static global::MELREVIO.Server.Business.Hotel.Impl.HHotelBusiness HHotelDao { get { return BusinessFacade.HHotelBusiness; } }

        public static global::MELREVIO.Server.Business.Hotel.Impl.HSysConstantBusiness HSysConstantDao { get { return BusinessFacade.HSysConstantBusiness; } }

        public static global::MELREVIO.Server.Business.Hotel.Impl.HSysHzBusiness HSysHzDao { get { return BusinessFacade.HSysHzBusiness; } }

        /// <summary>
        /// The user-side properties are typed by interface, while the hotel ones are typed by
        /// concrete class.
        /// </summary>
        public static global::MELREVIO.Server.Business.User.IUCheckInLogBusiness UCheckInLogDao { get { return BusinessFacade.UCheckInLogBusiness; } }

        public static global::MELREVIO.Server.Business.User.IUMaleModelBusiness UMaleModelDao { get { return BusinessFacade.UMaleModelBusiness; } }

        public static global::MELREVIO.Server.Business.User.IUOrderBusiness UOrderDao { get { return BusinessFacade.UOrderBusiness; } }
    }
}
