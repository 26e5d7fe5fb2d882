/*
 * Exposes one shared instance of each depot business implementation as a static readonly field
 * typed by its interface. The instances are created during the class's static initialization, in
 * declaration order, and every caller on every thread uses the same object. An implementation
 * therefore must not keep per-call state in fields; the ones defined in this set keep none.
 */
namespace MELREVIO.Server.BusinessDataAccessFacade
{
    public partial class BusinessFacade
    {
        /// <summary>
        /// global:: resolves each type from the root namespace, not relative to
        /// MELREVIO.Server.BusinessDataAccessFacade. TwGoodsOutBusiness and
        /// TwGoodsOutDetailBusiness expose only a search.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Depot.ITwGoodsOutBusiness TwGoodsOutBusiness = new global::MELREVIO.Server.Business.Depot.Impl.TwGoodsOutBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.ITwGoodsOutDetailBusiness TwGoodsOutDetailBusiness = new global::MELREVIO.Server.Business.Depot.Impl.TwGoodsOutDetailBusiness();
        /// <summary>
        /// WAllotDetailBusiness offers search, save, update and delete of TWAllotDetail rows.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Depot.IWAllotDetailBusiness WAllotDetailBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WAllotDetailBusiness();
        /// <summary>
        /// WGoodsBusiness returns Hashtable rows that carry category and unit titles next to the
        /// goods columns.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsBusiness WGoodsBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsCategoryBusiness WGoodsCategoryBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsCategoryBusiness();
        /// <summary>
        /// WGoodsInBusiness reads slips either one row per slip or one row per detail line.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsInBusiness WGoodsInBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsInBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsInDetailBusiness WGoodsInDetailBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsInDetailBusiness();
        /// <summary>
        /// The remaining fields follow the same pattern: the field is typed by the Depot interface
        /// and holds a new instance of the Impl class.
        /// </summary>
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsOutBusiness WGoodsOutBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsOutBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsOutDetailBusiness WGoodsOutDetailBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsOutDetailBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsStoreBusiness WGoodsStoreBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsStoreBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWGoodsUnitBusiness WGoodsUnitBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WGoodsUnitBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWLossOverflowBusiness WLossOverflowBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WLossOverflowBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWLossOverflowDetailBusiness WLossOverflowDetailBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WLossOverflowDetailBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWSaleBusiness WSaleBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WSaleBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWStoreAllotBusiness WStoreAllotBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WStoreAllotBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWSupplierBusiness WSupplierBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WSupplierBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWSupplierScheduleBusiness WSupplierScheduleBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WSupplierScheduleBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWUnitAccountBusiness WUnitAccountBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WUnitAccountBusiness();
        public static readonly global::MELREVIO.Server.Business.Depot.IWWarehouseBusiness WWarehouseBusiness = new global::MELREVIO.Server.Business.Depot.Impl.WWarehouseBusiness();
    }
}
