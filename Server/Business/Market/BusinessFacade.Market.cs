/*
 * Adds to the shared BusinessFacade one static, read-only instance of each market rule service,
 * built once when the class initialises and reused by every caller.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        public static readonly global::MELREVIO.Server.Business.Market.IMAccruleBusiness MAccruleBusiness = new global::MELREVIO.Server.Business.Market.Impl.MAccruleBusiness();
        public static readonly global::MELREVIO.Server.Business.Market.IMPromotionruleBusiness MPromotionruleBusiness = new global::MELREVIO.Server.Business.Market.Impl.MPromotionruleBusiness();
    }
}
