/*
 * Declares the WCF contracts of the depot services as partial interfaces, and OperationContract
 * exposes each method as a remote operation. Most contracts repeat one shape: a search that takes
 * an instance of the model it returns, Save, Update and Delete returning bool, and an UpdateorAdd
 * returning string. Some reads return typed model lists, while others return untyped Hashtable or
 * Dictionary rows. Parts of the same interface declared elsewhere, such as the goods store sale
 * operation, merge into one contract at compile time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Kitchen;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Business.BusinessFacade;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Interface.Kitchen;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Reprot;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Front;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.NewCommon.Real;
using MELREVIO.Server.Service.Depot.Impl;

namespace MELREVIO.Server.Service.Depot
{
    public partial interface IWWarehouseService
    {
        /// <summary>
        /// Returns typed TWWarehouse rows for a TWWarehouse argument; QueryWWarehouse below takes
        /// the same argument but returns untyped rows, so clients can't swap one read for the
        /// other.
        /// </summary>
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWWarehouse> SearchWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse);

        /// <summary>
        /// Values in each Dictionary are typed as object, so every runtime type placed in them must
        /// be known to the data contract serializer, or the reply fails when it is sent.
        /// </summary>
        [OperationContract]
        List<Dictionary<string, object>> QueryWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse);

        [OperationContract]
        bool SaveWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse);

        [OperationContract]
        bool UpdateWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse);

        /// <summary>
        /// Unlike SaveWWarehouse and UpdateWWarehouse, deletion reports its result as a string, so
        /// clients can't check it the same way as the bool operations.
        /// </summary>
        [OperationContract]
        string DeleteWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse);

        /// <summary>
        /// Every contract in this file except IWSupplierScheduleService has an UpdateorAdd
        /// operation returning string, beside the bool-returning Save and Update.
        /// </summary>
        [OperationContract]
        string UpdateorAddWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse obj);

        /// <summary>
        /// Declared on the warehouse contract, although it takes a TWGoodsStore. Hashtable rows
        /// carry no schema, so client and server must agree on key names and value types outside
        /// the contract.
        /// </summary>
        [OperationContract]
        IList<Hashtable> QueryInventoryAlarm(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        /// <summary>
        /// TWUnitAccount is written without a namespace and resolves through the using directives;
        /// if another imported namespace gains a type of that name, the reference becomes ambiguous
        /// and the file stops compiling.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SelectTWAccountsPayable(TWUnitAccount wUnitAccount);

        /// <summary>
        /// All four report operations take ReportInPutParStore; the in and out pairs differ only by
        /// name, and detail and summary differ only in the row type returned.
        /// </summary>
        [OperationContract]
        IList<PutInOutDetailReport> SelectPutInDetailReport(ReportInPutParStore parStore);

        [OperationContract]
        IList<PutInOutDetailReport> SelectPutOutDetailReport(ReportInPutParStore parStore);

        [OperationContract]
        IList<PutInOutSummaryReport> SelectPutInSummaryReport(ReportInPutParStore parStore);

        [OperationContract]
        IList<PutInOutSummaryReport> SelectPutOutSummaryReport(ReportInPutParStore parStore);
    }

    public partial interface IWGoodsService
    {
        /// <summary>
        /// WCF rejects two operations with the same name in one contract unless OperationContract
        /// sets Name, so variants such as SearchTWGoods and SearchWGoods need distinct method
        /// names.
        /// </summary>
        [OperationContract]
        IList<Models.Depot.TWGoods> SearchTWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        [OperationContract]
        IList<Hashtable> SearchWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        /// <summary>
        /// Delete, Update and Save on goods report only success or failure, as a bool.
        /// </summary>
        [OperationContract]
        bool DeleteWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        [OperationContract]
        bool UpdateWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        [OperationContract]
        bool SaveWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        [OperationContract]
        string UpdateorAddWGoods(MELREVIO.Server.Models.Depot.TWGoods obj);

        /// <summary>
        /// The goods record, the TWGoodsIn, its list of TWGoodsInDetail rows and the unit account
        /// all arrive in one request message, so the server gets them together in a single call and
        /// answers with a string.
        /// </summary>
        [OperationContract]
        string SaveWGoods_in(MELREVIO.Server.Models.Depot.TWGoods wGoods, MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn, List<Models.Depot.TWGoodsInDetail> wGoodsInDetail,MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount);
    }

    public partial interface IWGoodsStoreService
    {
        /// <summary>
        /// Takes a TWGoods, not a TWGoodsStore like the other reads on this contract.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SelectTWGoodsStore(MELREVIO.Server.Models.Depot.TWGoods wGoods);

        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWGoodsStore> SearchWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        [OperationContract]
        IList<Hashtable> QueryWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        [OperationContract]
        bool DeleteWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        [OperationContract]
        bool UpdateWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        [OperationContract]
        bool SaveWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore);

        [OperationContract]
        string UpdateorAddWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore obj);
    }

    public partial interface IWGoodsUnitService
    {
        /// <summary>
        /// The goods unit contract has the plain shape: typed search, bool Save, Update and Delete,
        /// and a string UpdateorAdd.
        /// </summary>
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWGoodsUnit> SearchWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit);

        [OperationContract]
        bool SaveWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit);

        [OperationContract]
        bool UpdateWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit);

        [OperationContract]
        bool DeleteWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit);

        [OperationContract]
        string UpdateorAddWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit obj);
    }

    public partial interface IWLossOverflowDetailService
    {
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWLossOverflowDetail> SearchWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail);

        [OperationContract]
        bool DeleteWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail);

        [OperationContract]
        bool UpdateWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail);

        /// <summary>
        /// Saves a single detail row; SaveWLossOverflow on the next contract takes a TWLossOverflow
        /// together with a list of these rows.
        /// </summary>
        [OperationContract]
        bool SaveWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail);

        [OperationContract]
        string UpdateorAddWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail obj);
    }

    public partial interface IWLossOverflowService
    {
        /// <summary>
        /// SearchWLossOverflow and QueryWLossOverflow have identical signatures, differ only by
        /// name, and both return Hashtable rows.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearchWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow);

        [OperationContract]
        IList<Hashtable> QueryWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow);

        [OperationContract]
        bool DeleteWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow);

        [OperationContract]
        bool UpdateWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow);

        [OperationContract]
        bool SaveWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow, List<MELREVIO.Server.Models.Depot.TWLossOverflowDetail> wLossOverflowDetail);

        [OperationContract]
        string UpdateorAddWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow obj);
    }

    public partial interface IWSaleService
    {
        [OperationContract]
        IList<Hashtable> SearchWSale(MELREVIO.Server.Models.Depot.TWSale wSale);

        /// <summary>
        /// Operation names are part of the wire contract, so renaming SearWSaleByAccount or
        /// SearWSaleTotal changes their SOAP actions and breaks clients built against the current
        /// names.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearWSaleByAccount(TwSaleAccount wSaleAccount);

        /// <summary>
        /// Parameter names become element names in the request body, so renaming wSaleAccount, here
        /// of type TWSaleTotal, also changes the message format.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearWSaleTotal(TWSaleTotal wSaleAccount);

        [OperationContract]
        bool DeleteWSale(MELREVIO.Server.Models.Depot.TWSale wSale);

        [OperationContract]
        bool UpdateWSale(MELREVIO.Server.Models.Depot.TWSale wSale);

        [OperationContract]
        bool SaveWSale(MELREVIO.Server.Models.Depot.TWSale wSale);

        [OperationContract]
        string UpdateorAddWSale(MELREVIO.Server.Models.Depot.TWSale obj);
    }

    public partial interface IWStoreAllotService
    {
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWStoreAllot> SearchWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot);

        [OperationContract]
        IList<Hashtable> QueryWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot);

        [OperationContract]
        bool DeleteWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot);

        [OperationContract]
        bool UpdateWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot);

        /// <summary>
        /// Takes a TWStoreAllot plus a list of TWAllotDetail rows and, unlike most Save operations
        /// here, returns string rather than bool; SaveWGoods_in is the other such case.
        /// </summary>
        [OperationContract]
        string SaveWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot, List<MELREVIO.Server.Models.Depot.TWAllotDetail> wAllotDetail);

        [OperationContract]
        string UpdateorAddWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot obj);
    }

    public partial interface IWSupplierService
    {
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWSupplier> SearchWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier);

        [OperationContract]
        bool SaveWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier);

        [OperationContract]
        bool UpdateWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier);

        [OperationContract]
        bool DeleteWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier);

        /// <summary>
        /// Besides the supplier, this UpdateorAdd takes a TWSupplierSchedule, the model handled by
        /// IWSupplierScheduleService at the end of this file.
        /// </summary>
        [OperationContract]
        string UpdateorAddWSupplier(MELREVIO.Server.Models.Depot.TWSupplier obj, MELREVIO.Server.Models.Depot.TWSupplierSchedule wSS);

        [OperationContract]
        IList<Hashtable> QueryWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier);
    }

    public partial interface IWUnitAccountService
    {
        [OperationContract]
        List<MELREVIO.Server.Models.Depot.TWUnitAccount> SearchWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount);

        /// <summary>
        /// Takes TWUnitAccount unqualified, as SelectTWAccountsPayable does, and returns untyped
        /// Hashtable rows.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SelectTWUnitAccountDetail(TWUnitAccount wUnitAccount);

        [OperationContract]
        bool DeleteWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount);

        [OperationContract]
        bool UpdateWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount);

        [OperationContract]
        bool SaveWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount);

        [OperationContract]
        string UpdateorAddWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount obj);
    }

    public partial interface IWSupplierScheduleService
    {
        /// <summary>
        /// This contract has no UpdateorAdd operation, and its search returns Hashtable rows rather
        /// than TWSupplierSchedule objects.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearchWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplier);

        [OperationContract]
        bool SaveWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule obj);

        [OperationContract]
        bool UpdateWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplierSchedule);

        [OperationContract]
        bool DeleteWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplierSchedule);
    }
}
