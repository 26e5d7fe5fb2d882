/*
 * Adds two shared business objects to the facade as static read-only fields, so every caller
 * reaches the same single instance of each.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HSysConfigBusiness HSysConfigBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HSysConfigBusiness();
        public static readonly global::MELREVIO.Server.Business.Hotel.Impl.HChangeOrderBusiness HChangeOrderBusiness = new global::MELREVIO.Server.Business.Hotel.Impl.HChangeOrderBusiness();
    }
}
