// WareHouseConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model
{
    public static partial class WareHouseConnect
    {
        /// <summary>
        /// Every wrapper has the same shape. ServiceInvoker.Call receives the contract interface,
        /// the wire result type, a service name string and a lambda that calls the operation on the
        /// supplied channel. Each argument is converted with Conv.To to the contract's parameter
        /// type inside that lambda, so conversion happens only when ServiceInvoker runs it. The
        /// reply then passes through Conv.To to the wrapper's own return type.
        /// </summary>
        public static string DeleteHUserRole(Model.HotelService.THUserRole hUserRole)
        {
            // The string passed to Call groups contracts: "HotelService" for the HotelService
            // contracts, "WWarehouseService" for the warehouse ones and "SerialNoService" for the
            // serial number contract. Because it is a plain string, pairing a contract with the
            // wrong name is not caught at compile time.
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IUserRoleService, string>("HotelService", c => c.DeleteHUserRole(Conv.To<Model.HotelService.THUserRole>(hUserRole))));
        }

        /// <summary>
        /// Deleting a category sends the TWGoodsCategory to the warehouse service and returns its
        /// string reply. DeleteHUserRole above does the same for user roles on HotelService.
        /// </summary>
        public static string DeleteWGoodsCategory(Model.WWarehouseService.TWGoodsCategory wGoodsCategory)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsCategoryService, string>("WWarehouseService", c => c.DeleteWGoodsCategory(Conv.To<Model.WWarehouseService.TWGoodsCategory>(wGoodsCategory))));
        }

        public static string GetSerialNo(string code)
        {
            // GetSerialNo passes code through Conv.To<string> before the call, the same step
            // string arguments take in every wrapper.
            return Conv.To<string>(ServiceInvoker.Call<Model.SerialNoService.ISerialNoService, string>("SerialNoService", c => c.GetSerialNo(Conv.To<string>(code))));
        }

        public static Model.HotelService.THDept[] QueryHDept(Model.HotelService.THDept hDept)
        {
            // The wire reply is a list of key/value maps, and Conv.To turns it into a THDept
            // array. SearchHDept, by contrast, receives typed THDept records and converts them
            // into HDepts.
            return Conv.To<Model.HotelService.THDept[]>(ServiceInvoker.Call<Model.HotelService.IDeptService, List<Dictionary<object, object>>>("HotelService", c => c.QueryHDept(Conv.To<Model.HotelService.THDept>(hDept))));
        }

        public static ObservableCollection<Model.HotelService.PutInSerialNo> QueryWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn)
        {
            // QueryWGoodsIn and SearchWGoodsIn call different operations, but both feed their
            // key/value rows into the same PutInSerialNo conversion.
            return Conv.To<ObservableCollection<Model.HotelService.PutInSerialNo>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsInService, List<Dictionary<object, object>>>("WWarehouseService", c => c.QueryWGoodsIn(Conv.To<Model.WWarehouseService.TWGoodsIn>(wGoodsIn))));
        }

        public static ObservableCollection<Model.HotelService.GoodsStoreClient> QueryWGoodsStore(Model.WWarehouseService.TWGoodsStore wGoodsStore)
        {
            // Store rows arrive as maps and are converted into GoodsStoreClient entries in an
            // ObservableCollection.
            return Conv.To<ObservableCollection<Model.HotelService.GoodsStoreClient>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsStoreService, List<Dictionary<object, object>>>("WWarehouseService", c => c.QueryWGoodsStore(Conv.To<Model.WWarehouseService.TWGoodsStore>(wGoodsStore))));
        }

        public static bool SaveUnitAccount(Model.WWarehouseService.TWUnitAccount wUnitAccount)
        {
            // The client name is SaveUnitAccount, but the server operation is SaveWUnitAccount.
            // The bool reply comes back through Conv.To<bool>.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWUnitAccountService, bool>("WWarehouseService", c => c.SaveWUnitAccount(Conv.To<Model.WWarehouseService.TWUnitAccount>(wUnitAccount))));
        }

        public static bool SaveWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn, Model.WWarehouseService.TWGoodsInDetail[] wGoodsInDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount)
        {
            // The detail array is converted to the List the contract declares. Header, details and
            // account go out in one operation, so the server receives them together.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsInService, bool>("WWarehouseService", c => c.SaveWGoodsIn(Conv.To<Model.WWarehouseService.TWGoodsIn>(wGoodsIn), Conv.To<List<Model.WWarehouseService.TWGoodsInDetail>>(wGoodsInDetail), Conv.To<Model.WWarehouseService.TWUnitAccount>(wUnitAccount))));
        }

        public static bool SaveWGoodsOut(Model.HotelService.TWGoodsOut wGoodsOut, Model.HotelService.TWGoodsOutDetail[] wGoodsOutDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount)
        {
            // Same flow as SaveWGoodsIn, except that header and detail are HotelService types
            // while the account is a WWarehouseService type.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsOutService, bool>("WWarehouseService", c => c.SaveWGoodsOut(Conv.To<Model.HotelService.TWGoodsOut>(wGoodsOut), Conv.To<List<Model.HotelService.TWGoodsOutDetail>>(wGoodsOutDetail), Conv.To<Model.WWarehouseService.TWUnitAccount>(wUnitAccount))));
        }

        public static bool SaveWLossOverflow(Model.WWarehouseService.TWLossOverflow wLossOverflow, Model.WWarehouseService.TWLossOverflowDetail[] wLossOverflowDetail)
        {
            // Loss/overflow saves take a header and a detail array and send no account record. The
            // array becomes the contract's List before sending.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWLossOverflowService, bool>("WWarehouseService", c => c.SaveWLossOverflow(Conv.To<Model.WWarehouseService.TWLossOverflow>(wLossOverflow), Conv.To<List<Model.WWarehouseService.TWLossOverflowDetail>>(wLossOverflowDetail))));
        }

        public static string SaveWStoreAllot(Model.WWarehouseService.TWStoreAllot wStoreAllot, Model.WWarehouseService.TWAllotDetail[] wAllotDetail)
        {
            // Returns the server's string rather than a bool, unlike most Save wrappers.
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWStoreAllotService, string>("WWarehouseService", c => c.SaveWStoreAllot(Conv.To<Model.WWarehouseService.TWStoreAllot>(wStoreAllot), Conv.To<List<Model.WWarehouseService.TWAllotDetail>>(wAllotDetail))));
        }

        public static string SaveWGoods_in(Model.WWarehouseService.TWGoods wGoods, Model.WWarehouseService.TWGoodsIn wGoodsIn, Model.WWarehouseService.TWGoodsInDetail[] wGoodsInDetail, Model.WWarehouseService.TWUnitAccount wUnitAccount)
        {
            // Sends a goods record together with a full inbound document in a single operation:
            // header, detail array converted to a List, and account. Returns the string reply.
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsService, string>("WWarehouseService", c => c.SaveWGoods_in(Conv.To<Model.WWarehouseService.TWGoods>(wGoods), Conv.To<Model.WWarehouseService.TWGoodsIn>(wGoodsIn), Conv.To<List<Model.WWarehouseService.TWGoodsInDetail>>(wGoodsInDetail), Conv.To<Model.WWarehouseService.TWUnitAccount>(wUnitAccount))));
        }

        public static bool SaveWSupplierSchedule(Model.HotelService.TWSupplierSchedule obj)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWSupplierScheduleService, bool>("WWarehouseService", c => c.SaveWSupplierSchedule(Conv.To<Model.HotelService.TWSupplierSchedule>(obj))));
        }

        public static ObservableCollection<Model.HotelService.THBankAccount> SearchHBankAccount(Model.HotelService.THBankAccount hBankAccount, string p2)
        {
            // Typed THBankAccount records are converted into an ObservableCollection of the same
            // type.
            return Conv.To<ObservableCollection<Model.HotelService.THBankAccount>>(ServiceInvoker.Call<Model.HotelService.IBankAccountService, List<Model.HotelService.THBankAccount>>("HotelService", c => c.SearchHBankAccount(Conv.To<Model.HotelService.THBankAccount>(hBankAccount))));
        }

        public static ObservableCollection<Model.HDepts> SearchHDept(Model.HotelService.THDept hDept)
        {
            // Typed THDept records are converted into the HDepts client model inside an
            // ObservableCollection.
            return Conv.To<ObservableCollection<Model.HDepts>>(ServiceInvoker.Call<Model.HotelService.IDeptService, List<Model.HotelService.THDept>>("HotelService", c => c.SearchHDept(Conv.To<Model.HotelService.THDept>(hDept))));
        }

        public static ObservableCollection<Model.HotelService.THEmpl> SearchHEmpl(Model.HotelService.THEmpl hEmpl)
        {
            // The target keeps the element type THEmpl and changes only the container.
            return Conv.To<ObservableCollection<Model.HotelService.THEmpl>>(ServiceInvoker.Call<Model.HotelService.IEmplService, List<Model.HotelService.THEmpl>>("HotelService", c => c.SearchHEmpl(Conv.To<Model.HotelService.THEmpl>(hEmpl))));
        }

        public static ObservableCollection<Model.HRole> SearchHRoleAndUserRole(Model.HotelService.THRole hRole, Model.HotelService.THUserRole hUserRole)
        {
            // Sends a role and a user role in one call to IHotelService and converts the key/value
            // rows into HRole entries.
            return Conv.To<ObservableCollection<Model.HRole>>(ServiceInvoker.Call<Model.HotelService.IHotelService, List<Dictionary<object, object>>>("HotelService", c => c.SearchHRoleAndUserRole(Conv.To<Model.HotelService.THRole>(hRole), Conv.To<Model.HotelService.THUserRole>(hUserRole))));
        }

        public static ObservableCollection<Model.HotelService.HRolePerm> SearchHRolePerm(Model.HotelService.THRolePerm hRolePerm)
        {
            // Typed THRolePerm records come back and are converted to the HRolePerm client model.
            return Conv.To<ObservableCollection<Model.HotelService.HRolePerm>>(ServiceInvoker.Call<Model.HotelService.IRolePermService, List<Model.HotelService.THRolePerm>>("HotelService", c => c.SearchHRolePerm(Conv.To<Model.HotelService.THRolePerm>(hRolePerm))));
        }

        public static ObservableCollection<Model.HotelService.THUser> SearchHUser(Model.HotelService.THUser hUser)
        {
            // The THUser search here and the THUserRole search below likewise keep their element
            // types and change only the container.
            return Conv.To<ObservableCollection<Model.HotelService.THUser>>(ServiceInvoker.Call<Model.HotelService.IUserService, List<Model.HotelService.THUser>>("HotelService", c => c.SearchHUser(Conv.To<Model.HotelService.THUser>(hUser))));
        }

        public static ObservableCollection<Model.HotelService.THUserRole> SearchHUserRole(Model.HotelService.THUserRole hUserRole)
        {
            return Conv.To<ObservableCollection<Model.HotelService.THUserRole>>(ServiceInvoker.Call<Model.HotelService.IUserRoleService, List<Model.HotelService.THUserRole>>("HotelService", c => c.SearchHUserRole(Conv.To<Model.HotelService.THUserRole>(hUserRole))));
        }

        public static ObservableCollection<Model.WGoods> SearchWGoods(Model.WWarehouseService.TWGoods wGoods, string p2)
        {
            // SearchWGoods and SelectTWGoodsStore both produce ObservableCollection<Model.WGoods>
            // from key/value rows. They call different contracts, however: IWGoodsService and
            // IWGoodsStoreService.
            return Conv.To<ObservableCollection<Model.WGoods>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SearchWGoods(Conv.To<Model.WWarehouseService.TWGoods>(wGoods))));
        }

        public static ObservableCollection<Model.HotelService.WGoodsCategory> SearchWGoodsCategory(Model.WWarehouseService.TWGoodsCategory wGoodsCategory)
        {
            // SearchWGoodsCategory and SearchWGoodsCategory1 call the same operation. The first
            // converts the TWGoodsCategory list into HotelService.WGoodsCategory entries; the
            // second keeps the wire type as an array.
            return Conv.To<ObservableCollection<Model.HotelService.WGoodsCategory>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsCategoryService, List<Model.WWarehouseService.TWGoodsCategory>>("WWarehouseService", c => c.SearchWGoodsCategory(Conv.To<Model.WWarehouseService.TWGoodsCategory>(wGoodsCategory))));
        }

        public static Model.WWarehouseService.TWGoodsCategory[] SearchWGoodsCategory1(Model.WWarehouseService.TWGoodsCategory wGoodsCategory)
        {
            return Conv.To<Model.WWarehouseService.TWGoodsCategory[]>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsCategoryService, List<Model.WWarehouseService.TWGoodsCategory>>("WWarehouseService", c => c.SearchWGoodsCategory(Conv.To<Model.WWarehouseService.TWGoodsCategory>(wGoodsCategory))));
        }

        public static ObservableCollection<Model.HotelService.PutInSerialNo> SearchWGoodsIn(Model.WWarehouseService.TWGoodsIn wGoodsIn)
        {
            return Conv.To<ObservableCollection<Model.HotelService.PutInSerialNo>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsInService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SearchWGoodsIn(Conv.To<Model.WWarehouseService.TWGoodsIn>(wGoodsIn))));
        }

        public static ObservableCollection<Model.WWarehouseService.TWGoodsUnit> SearchWGoodsUnit(Model.WWarehouseService.TWGoodsUnit wGoodsUnit)
        {
            // The element type stays TWGoodsUnit; only the container changes from List to
            // ObservableCollection.
            return Conv.To<ObservableCollection<Model.WWarehouseService.TWGoodsUnit>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsUnitService, List<Model.WWarehouseService.TWGoodsUnit>>("WWarehouseService", c => c.SearchWGoodsUnit(Conv.To<Model.WWarehouseService.TWGoodsUnit>(wGoodsUnit))));
        }

        public static ObservableCollection<Model.WWarehouseService.WSale> SearchWSale(Model.WWarehouseService.TWSale wSale)
        {
            // Sale rows are converted into WSale, the empty partial class in
            // Model.WWarehouseService.
            return Conv.To<ObservableCollection<Model.WWarehouseService.WSale>>(ServiceInvoker.Call<Model.WWarehouseService.IWSaleService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SearchWSale(Conv.To<Model.WWarehouseService.TWSale>(wSale))));
        }

        public static ObservableCollection<Model.WWarehouseService.TWSupplier> SearchWSupplier(Model.WWarehouseService.TWSupplier wSupplier, string p2)
        {
            // Suppliers, like units and warehouses, come back as typed records and keep their type
            // inside the ObservableCollection.
            return Conv.To<ObservableCollection<Model.WWarehouseService.TWSupplier>>(ServiceInvoker.Call<Model.WWarehouseService.IWSupplierService, List<Model.WWarehouseService.TWSupplier>>("WWarehouseService", c => c.SearchWSupplier(Conv.To<Model.WWarehouseService.TWSupplier>(wSupplier))));
        }

        public static ObservableCollection<Model.HotelService.SupplierSchedule> SearchWSupplierSchedule(Model.HotelService.TWSupplierSchedule wSupplier)
        {
            // Supplier schedule rows arrive as maps and become SupplierSchedule entries.
            // SelectTWAccountsPayable converts its rows into this same model.
            return Conv.To<ObservableCollection<Model.HotelService.SupplierSchedule>>(ServiceInvoker.Call<Model.WWarehouseService.IWSupplierScheduleService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SearchWSupplierSchedule(Conv.To<Model.HotelService.TWSupplierSchedule>(wSupplier))));
        }

        public static ObservableCollection<Model.WWarehouseService.TWWarehouse> SearchWWarehouse(Model.WWarehouseService.TWWarehouse wwarehouse, string p2)
        {
            return Conv.To<ObservableCollection<Model.WWarehouseService.TWWarehouse>>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Model.WWarehouseService.TWWarehouse>>("WWarehouseService", c => c.SearchWWarehouse(Conv.To<Model.WWarehouseService.TWWarehouse>(wwarehouse))));
        }

        public static List<Model.WWarehouseService.PutInOutDetailReport> SelectPutInDetailReport(Model.WWarehouseService.ReportInPutParStore parStore)
        {
            // The four report wrappers share one contract and one argument type. Three return a
            // List, while SelectPutOutSummaryReport returns an array, so callers of that one get a
            // fixed-size result.
            return Conv.To<List<Model.WWarehouseService.PutInOutDetailReport>>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Model.WWarehouseService.PutInOutDetailReport>>("WWarehouseService", c => c.SelectPutInDetailReport(Conv.To<Model.WWarehouseService.ReportInPutParStore>(parStore))));
        }

        public static List<Model.WWarehouseService.PutInOutSummaryReport> SelectPutInSummaryReport(Model.WWarehouseService.ReportInPutParStore parStore)
        {
            // In and out summaries share PutInOutSummaryReport, and this one keeps the List the
            // contract returns.
            return Conv.To<List<Model.WWarehouseService.PutInOutSummaryReport>>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Model.WWarehouseService.PutInOutSummaryReport>>("WWarehouseService", c => c.SelectPutInSummaryReport(Conv.To<Model.WWarehouseService.ReportInPutParStore>(parStore))));
        }

        public static List<Model.WWarehouseService.PutInOutDetailReport> SelectPutOutDetailReport(Model.WWarehouseService.ReportInPutParStore parStore)
        {
            // The out detail report reuses PutInOutDetailReport, the same row type as the in
            // detail report.
            return Conv.To<List<Model.WWarehouseService.PutInOutDetailReport>>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Model.WWarehouseService.PutInOutDetailReport>>("WWarehouseService", c => c.SelectPutOutDetailReport(Conv.To<Model.WWarehouseService.ReportInPutParStore>(parStore))));
        }

        public static Model.WWarehouseService.PutInOutSummaryReport[] SelectPutOutSummaryReport(Model.WWarehouseService.ReportInPutParStore parStore)
        {
            return Conv.To<Model.WWarehouseService.PutInOutSummaryReport[]>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Model.WWarehouseService.PutInOutSummaryReport>>("WWarehouseService", c => c.SelectPutOutSummaryReport(Conv.To<Model.WWarehouseService.ReportInPutParStore>(parStore))));
        }

        public static ObservableCollection<Model.HotelService.SupplierSchedule> SelectTWAccountsPayable(Model.WWarehouseService.TWUnitAccount wUnitAccount)
        {
            // Accounts payable is queried with a TWUnitAccount and read back as SupplierSchedule
            // entries.
            return Conv.To<ObservableCollection<Model.HotelService.SupplierSchedule>>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SelectTWAccountsPayable(Conv.To<Model.WWarehouseService.TWUnitAccount>(wUnitAccount))));
        }

        public static ObservableCollection<Model.WGoods> SelectTWGoodsStore(Model.WWarehouseService.TWGoods wGoods, string p2)
        {
            return Conv.To<ObservableCollection<Model.WGoods>>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsStoreService, List<Dictionary<object, object>>>("WWarehouseService", c => c.SelectTWGoodsStore(Conv.To<Model.WWarehouseService.TWGoods>(wGoods))));
        }

        public static string UpdateAndSaveHBankAccount(Model.HotelService.THBankAccount hBankAccount, Model.ViewModel.TWUnitAccount wUnitAccount)
        {
            // The client name differs from the operation it calls, UpdateorAddHBankAccount. That
            // operation takes the bank account together with a Model.ViewModel.TWUnitAccount, not
            // the WWarehouseService TWUnitAccount that the goods saves use.
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IBankAccountService, string>("HotelService", c => c.UpdateorAddHBankAccount(Conv.To<Model.HotelService.THBankAccount>(hBankAccount), Conv.To<Model.ViewModel.TWUnitAccount>(wUnitAccount))));
        }

        public static bool UpdateWGoods(Model.WWarehouseService.TWGoods wGoods)
        {
            // UpdateWGoods and UpdateWSupplier return bool, whereas the UpdateorAdd wrappers below
            // return the server's string.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsService, bool>("WWarehouseService", c => c.UpdateWGoods(Conv.To<Model.WWarehouseService.TWGoods>(wGoods))));
        }

        public static bool UpdateWSupplier(Model.WWarehouseService.TWSupplier wSupplier)
        {
            // The supplier update answers with bool, which Conv.To<bool> passes back to the
            // caller.
            return Conv.To<bool>(ServiceInvoker.Call<Model.WWarehouseService.IWSupplierService, bool>("WWarehouseService", c => c.UpdateWSupplier(Conv.To<Model.WWarehouseService.TWSupplier>(wSupplier))));
        }

        public static string UpdateorAddHDept(Model.HotelService.THDept obj)
        {
            // Department saves go to IDeptService, the same contract that QueryHDept and
            // SearchHDept use.
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IDeptService, string>("HotelService", c => c.UpdateorAddHDept(Conv.To<Model.HotelService.THDept>(obj))));
        }

        public static string UpdateorAddHEmpl(Model.HotelService.THEmpl obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IEmplService, string>("HotelService", c => c.UpdateorAddHEmpl(Conv.To<Model.HotelService.THEmpl>(obj))));
        }

        public static string UpdateorAddHUser(Model.HotelService.THUser obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IUserService, string>("HotelService", c => c.UpdateorAddHUser(Conv.To<Model.HotelService.THUser>(obj))));
        }

        public static string UpdateorAddHUserRole(Model.HotelService.THUserRole obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.HotelService.IUserRoleService, string>("HotelService", c => c.UpdateorAddHUserRole(Conv.To<Model.HotelService.THUserRole>(obj))));
        }

        public static string UpdateorAddWGoodsCategory(Model.WWarehouseService.TWGoodsCategory obj)
        {
            // Each UpdateorAdd wrapper sends one record and returns a string. Category, unit and
            // warehouse go to WWarehouseService contracts; department, employee, user and user
            // role go to HotelService ones.
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsCategoryService, string>("WWarehouseService", c => c.UpdateorAddWGoodsCategory(Conv.To<Model.WWarehouseService.TWGoodsCategory>(obj))));
        }

        public static string UpdateorAddWGoodsUnit(Model.WWarehouseService.TWGoodsUnit obj)
        {
            // Unit saves pair with SearchWGoodsUnit on the same IWGoodsUnitService contract.
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWGoodsUnitService, string>("WWarehouseService", c => c.UpdateorAddWGoodsUnit(Conv.To<Model.WWarehouseService.TWGoodsUnit>(obj))));
        }

        public static string UpdateorAddWWarehouse(Model.WWarehouseService.TWWarehouse obj)
        {
            // Warehouse saves use IWWarehouseService, the contract that also carries the warehouse
            // search, the four reports and the accounts payable query.
            return Conv.To<string>(ServiceInvoker.Call<Model.WWarehouseService.IWWarehouseService, string>("WWarehouseService", c => c.UpdateorAddWWarehouse(Conv.To<Model.WWarehouseService.TWWarehouse>(obj))));
        }
    }
}
