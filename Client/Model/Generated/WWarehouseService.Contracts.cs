// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.WWarehouseService
{
    /// <summary>
    /// Name and Namespace fix the contract identity the server matches on. WCF builds each
    /// operation's default action from this namespace, the contract Name and the method name. So
    /// the C# interface can be renamed, but changing either attribute value or a method name stops
    /// requests from matching a server operation.
    /// </summary>
    [ServiceContract(Name = "IWGoodsCategoryService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsCategoryService
    {
        /// <summary>
        /// Delete and UpdateorAdd operations answer with a string, and most Save operations answer
        /// with a bool. The wrappers in WareHouseConnect pass either back to callers through
        /// Conv.To without inspecting it.
        /// </summary>
        [OperationContract]
        string DeleteWGoodsCategory(Model.WWarehouseService.TWGoodsCategory wGoodsCategory);

        /// <summary>
        /// Returns typed records of the argument's own type. WareHouseConnect reads this one
        /// operation two ways: as an ObservableCollection of HotelService.WGoodsCategory and as a
        /// TWGoodsCategory array.
        /// </summary>
        [OperationContract]
        List<Model.WWarehouseService.TWGoodsCategory> SearchWGoodsCategory(Model.WWarehouseService.TWGoodsCategory wGoodsCategory);

        [OperationContract]
        string UpdateorAddWGoodsCategory(Model.WWarehouseService.TWGoodsCategory obj);

    }

    [ServiceContract(Name = "IWGoodsInService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsInService
    {
        /// <summary>
        /// Rows come back as untyped key/value maps, so this contract fixes no column names or
        /// value types. The typed shape comes only from the Conv.To conversion the client applies
        /// afterwards.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn);

        /// <summary>
        /// Parameter names become element names in the request body, so wGoodsIn, wGoodsInDetail
        /// and wUnitAccount must keep this spelling. The header, its detail list and the account
        /// record all travel in one message.
        /// </summary>
        [OperationContract]
        bool SaveWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn, List<Model.WWarehouseService.TWGoodsInDetail> wGoodsInDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount);

        [OperationContract]
        List<Dictionary<object, object>> SearchWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn);

    }

    [ServiceContract(Name = "IWGoodsOutService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsOutService
    {
        /// <summary>
        /// Header and detail types come from Model.HotelService, while the account comes from
        /// Model.WWarehouseService. The server matches them by their data contract names and
        /// namespaces, not by these CLR namespaces.
        /// </summary>
        [OperationContract]
        bool SaveWGoodsOut(Model.HotelService.TWGoodsOut wGoodsOut, List<Model.HotelService.TWGoodsOutDetail> wGoodsOutDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount);

    }

    [ServiceContract(Name = "IWGoodsService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsService
    {
        [OperationContract]
        string SaveWGoods_in(Model.WWarehouseService.TWGoods wGoods, Model.WWarehouseService.TWGoodsIn wGoodsIn, List<Model.WWarehouseService.TWGoodsInDetail> wGoodsInDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount);

        [OperationContract]
        List<Dictionary<object, object>> SearchWGoods(Model.WWarehouseService.TWGoods wGoods);

        [OperationContract]
        bool UpdateWGoods(Model.WWarehouseService.TWGoods wGoods);

    }

    [ServiceContract(Name = "IWGoodsStoreService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsStoreService
    {
        [OperationContract]
        List<Dictionary<object, object>> QueryWGoodsStore(Model.WWarehouseService.TWGoodsStore wGoodsStore);

        /// <summary>
        /// Takes a TWGoods, not the TWGoodsStore that QueryWGoodsStore takes, so the two store
        /// lookups accept different argument shapes.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> SelectTWGoodsStore(Model.WWarehouseService.TWGoods wGoods);

    }

    [ServiceContract(Name = "IWGoodsUnitService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsUnitService
    {
        [OperationContract]
        List<Model.WWarehouseService.TWGoodsUnit> SearchWGoodsUnit(Model.WWarehouseService.TWGoodsUnit wGoodsUnit);

        [OperationContract]
        string UpdateorAddWGoodsUnit(Model.WWarehouseService.TWGoodsUnit obj);

    }

    [ServiceContract(Name = "IWLossOverflowService", Namespace = "http://tempuri.org/")]
    public interface IWLossOverflowService
    {
        /// <summary>
        /// Unlike the goods in and goods out saves, this one sends no TWUnitAccount.
        /// </summary>
        [OperationContract]
        bool SaveWLossOverflow(Model.WWarehouseService.TWLossOverflow wLossOverflow, List<Model.WWarehouseService.TWLossOverflowDetail> wLossOverflowDetail);

    }

    [ServiceContract(Name = "IWSaleService", Namespace = "http://tempuri.org/")]
    public interface IWSaleService
    {
        [OperationContract]
        List<Dictionary<object, object>> SearchWSale(Model.WWarehouseService.TWSale wSale);

    }

    [ServiceContract(Name = "IWStoreAllotService", Namespace = "http://tempuri.org/")]
    public interface IWStoreAllotService
    {
        [OperationContract]
        string SaveWStoreAllot(Model.WWarehouseService.TWStoreAllot wStoreAllot, List<Model.WWarehouseService.TWAllotDetail> wAllotDetail);

    }

    [ServiceContract(Name = "IWSupplierScheduleService", Namespace = "http://tempuri.org/")]
    public interface IWSupplierScheduleService
    {
        [OperationContract]
        bool SaveWSupplierSchedule(Model.HotelService.TWSupplierSchedule obj);

        [OperationContract]
        List<Dictionary<object, object>> SearchWSupplierSchedule(Model.HotelService.TWSupplierSchedule wSupplier);

    }

    [ServiceContract(Name = "IWSupplierService", Namespace = "http://tempuri.org/")]
    public interface IWSupplierService
    {
        [OperationContract]
        List<Model.WWarehouseService.TWSupplier> SearchWSupplier(Model.WWarehouseService.TWSupplier wSupplier);

        [OperationContract]
        bool UpdateWSupplier(Model.WWarehouseService.TWSupplier wSupplier);

    }

    [ServiceContract(Name = "IWUnitAccountService", Namespace = "http://tempuri.org/")]
    public interface IWUnitAccountService
    {
        [OperationContract]
        bool SaveWUnitAccount(Model.WWarehouseService.TWUnitAccount wUnitAccount);

    }

    [ServiceContract(Name = "IWWarehouseService", Namespace = "http://tempuri.org/")]
    public interface IWWarehouseService
    {
        [OperationContract]
        List<Model.WWarehouseService.TWWarehouse> SearchWWarehouse(Model.WWarehouseService.TWWarehouse wwarehouse);

        /// <summary>
        /// All four report operations take the same ReportInPutParStore argument. In and out
        /// reports share result types: detail operations return PutInOutDetailReport rows and
        /// summary operations return PutInOutSummaryReport rows.
        /// </summary>
        [OperationContract]
        List<Model.WWarehouseService.PutInOutDetailReport> SelectPutInDetailReport(Model.WWarehouseService.ReportInPutParStore parStore);

        [OperationContract]
        List<Model.WWarehouseService.PutInOutSummaryReport> SelectPutInSummaryReport(Model.WWarehouseService.ReportInPutParStore parStore);

        [OperationContract]
        List<Model.WWarehouseService.PutInOutDetailReport> SelectPutOutDetailReport(Model.WWarehouseService.ReportInPutParStore parStore);

        [OperationContract]
        List<Model.WWarehouseService.PutInOutSummaryReport> SelectPutOutSummaryReport(Model.WWarehouseService.ReportInPutParStore parStore);

        /// <summary>
        /// Takes a TWUnitAccount and answers with key/value maps. The client converts these into
        /// the same SupplierSchedule model that SearchWSupplierSchedule yields.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> SelectTWAccountsPayable(Model.WWarehouseService.TWUnitAccount wUnitAccount);

        [OperationContract]
        string UpdateorAddWWarehouse(Model.WWarehouseService.TWWarehouse obj);

    }
}
