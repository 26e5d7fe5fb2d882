/*
 * Holds one shared instance of each room business in a static readonly field. Each instance is
 * created when BusinessFacade is first used and kept for the program's life. Callers reach the
 * businesses through these fields instead of constructing implementations, so every caller shares
 * the same instance.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        /// <summary>
        /// Each field is typed by its interface, so callers see only the interface members. Using a
        /// different implementation means changing only the right-hand side here.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Room.IRAnomalyBusiness RAnomalyBusiness = new global::MELREVIO.Server.Business.Room.Impl.RAnomalyBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRBuildingBusiness RBuildingBusiness = new global::MELREVIO.Server.Business.Room.Impl.RBuildingBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRHourRoomBusiness RHourRoomBusiness = new global::MELREVIO.Server.Business.Room.Impl.RHourRoomBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRHourRoomPriceBusiness RHourRoomPriceBusiness = new global::MELREVIO.Server.Business.Room.Impl.RHourRoomPriceBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRRepairPlanBusiness RRepairPlanBusiness = new global::MELREVIO.Server.Business.Room.Impl.RRepairPlanBusiness();
        /// <summary>
        /// This single instance serves every member of IRRoomBusiness, including SearchPageList
        /// from the other partial file.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Room.IRRoomBusiness RRoomBusiness = new global::MELREVIO.Server.Business.Room.Impl.RRoomBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRRoomStateLogBusiness RRoomStateLogBusiness = new global::MELREVIO.Server.Business.Room.Impl.RRoomStateLogBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRRoomTypeBusiness RRoomTypeBusiness = new global::MELREVIO.Server.Business.Room.Impl.RRoomTypeBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRSpecialRoomBusiness RSpecialRoomBusiness = new global::MELREVIO.Server.Business.Room.Impl.RSpecialRoomBusiness();
        public static readonly global::MELREVIO.Server.Business.Room.IRSpecialRoomPriceBusiness RSpecialRoomPriceBusiness = new global::MELREVIO.Server.Business.Room.Impl.RSpecialRoomPriceBusiness();
    }
}
