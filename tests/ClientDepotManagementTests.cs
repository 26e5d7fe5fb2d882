/*
 * Exercises the depot module two ways: by calling the WareHouseConnect and HotelConnect server
 * methods with the same records the view models build on save, and by driving the view models
 * themselves. Tests marked with the Server trait call SignIn first, because every helper below
 * talks to the server. Each test builds its own warehouses, goods, categories and suppliers from
 * fresh serial numbers and GUID-suffixed names, so lookups by code or title find only this run's
 * records. StockedGoods chains the other helpers (a warehouse, a goods item and a stock-in through
 * PutIn, then a read-back through StoreOf), and other test classes can reuse it because it is
 * internal.
 */
using System;
using System.Linq;
using Common;
using DepotManagement.ViewModels;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.WWarehouseService;
using Xunit;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The depot module (DepotManagement): each job's server calls as its view model makes them, and the checks its view
    /// models make before calling.
    /// </summary>
    public class ClientDepotManagementTests
    {
        /// <summary>
        /// Appends the first 8 of the 32 hex digits of a new GUID (format "N" has no dashes), so
        /// titles differ from run to run and Assert.Single by title matches just the record made
        /// here.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>AddSupplierViewModel.Save: a new supplier with its opening payable.</summary>
        private static TWSupplier NewSupplier()
        {
            // The title is unique and the code comes from the server's "GYS" serial, so the
            // supplier cannot match an older record.
            string title = Unique("供应商");
            var supplier = new TWSupplier { _supplier_title = title, _supplier_code = WareHouseConnect.GetSerialNo("GYS"), _stop = 0 };
            // The supplier is saved together with its schedule, an opening amount and balance of
            // 100; the server answers the string "1" on success.
            Assert.Equal("1", WareHouseConnect.UpdateorAddWSupplier(supplier, new TWSupplierSchedule { _supplier_code = supplier._supplier_code, _initial_amount = 100, _initial_balance = 100, _create_time = DateTime.Now }));
            // Lists all suppliers and returns the server's own copy of the one just added. Single
            // fails if there is no match or more than one, which also guards against a duplicate
            // save.
            return Assert.Single(WareHouseConnect.SearchWSupplier(new TWSupplier(), "0"), s => s._supplier_title == title);
        }

        [Fact]
        public void WarehouseWithoutNameIsRefusedBeforeSaving()
        {
            // Built with null and without SignIn: no name has been typed, so Save has to fail on
            // its own check.
            var vm = new AddWareHouseViewModel(null);

            Assert.False(vm.Save());
            // Save reports the reason through ErrorTip rather than by throwing, and the tip is
            // exactly Constants.SElECTWWAREHOUSE.
            Assert.Equal(Constants.SElECTWWAREHOUSE, vm.ErrorTip);
        }

        [Fact]
        public void SupplierWithoutNameIsRefusedBeforeSaving()
        {
            // Same pattern as the warehouse check: an empty AddSupplierViewModel is saved with no
            // session open.
            var vm = new AddSupplierViewModel(null);

            Assert.False(vm.Save());
            // The supplier window uses a literal message, not a constant, so this string must
            // change along with the view model's text.
            Assert.Equal("供应商名称不能为空", vm.ErrorTip);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SupplierIsAddedStoppedAndRestarted()
        {
            SignIn();
            // NewSupplier needs the session opened by SignIn, since it calls the server three
            // times.
            var supplier = NewSupplier();

            // SupplierMaintenanceViewModel.ExcuteStopCommand sends the whole record with _stop flipped.
            supplier._stop = 1;
            // UpdateWSupplier answers a bool, while the add path answers the string "1".
            Assert.True(WareHouseConnect.UpdateWSupplier(supplier));
            // A stopped supplier is still returned by the "0" listing, so the stored _stop value
            // can be read back there.
            Assert.Equal(1, WareHouseConnect.SearchWSupplier(new TWSupplier(), "0").Single(s => s._supplier_code == supplier._supplier_code)._stop);
        }

        /// <summary>PaymentViewModel and RefundViewModel book entries that SupplierSettlementViewModel sums per supplier.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PaymentAndRefundShowInTheSupplierPayables()
        {
            SignIn();
            var supplier = NewSupplier();

            // Business type "3" is booked as a payment of 30 to this supplier, with no code or
            // date set.
            Assert.True(WareHouseConnect.SaveUnitAccount(new TWUnitAccount { _supplier_code = supplier._supplier_code, _price = 30, _business_type = "3" }));
            // Business type "5" is booked as a refund of 5. The payables query keeps the two types
            // in separate columns.
            Assert.True(WareHouseConnect.SaveUnitAccount(new TWUnitAccount { _supplier_code = supplier._supplier_code, _price = 5, _business_type = "5" }));

            // One row per supplier: both entries fold into a single row for this supplier's code.
            var row = Assert.Single(WareHouseConnect.SelectTWAccountsPayable(new TWUnitAccount { _supplier_code = supplier._supplier_code }));
            // The payment column holds only the type "3" entry (30). The opening 100 from
            // NewSupplier is not counted in it.
            Assert.Equal(30m, row._payment_amount);
            Assert.Equal(5m, row._supplier_refund);
        }

        /// <summary>
        /// AddBankAccountViewModel saves a new account with its opening amount; AccountMaintenanceViewModel lists it and
        /// opens it for an edit, which keeps the account's code and opening amount.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BankAccountIsAddedListedAndEditedKeepingItsCodeAndOpeningAmount()
        {
            SignIn();
            // The serial code serves as the account's _bank_code and also as the _code and
            // _supplier_code of its opening entry, which is how the entry is tied to the account.
            string code = WareHouseConnect.GetSerialNo(Constants.ZHH);
            string name = Unique("账户");
            // Adding the account also books its opening entry: price 1000 as business type "0".
            // The server answers "1".
            Assert.Equal("1", WareHouseConnect.UpdateAndSaveHBankAccount(
                new THBankAccount { _account_name = name, _bank = "工商银行", _account_no = "6222000011112222", _state = 1, _bank_code = code, _is_cash_account = 0 },
                new Model.ViewModel.TWUnitAccount { _code = code, _price = 1000, _supplier_code = code, _business_type = "0" }));
            // The listing supplies the _id that the edit below needs, so the save updates this
            // account instead of adding another.
            var listed = Assert.Single(WareHouseConnect.SearchHBankAccount(new THBankAccount(), "0"), a => a._account_name == name);

            // The edit window saves the listed account under its own code, its amount field left at 0.
            Assert.Equal("1", WareHouseConnect.UpdateAndSaveHBankAccount(
                new THBankAccount { _id = listed._id, _account_name = name, _bank = "建设银行", _account_no = listed._account_no, _remark = "改", _state = 1, _bank_code = listed._bank_code, _is_cash_account = 0 },
                new Model.ViewModel.TWUnitAccount { _code = listed._bank_code, _price = 0, _supplier_code = listed._bank_code, _business_type = "0" }));

            // Still one account with this name, so the edit updated the row in place.
            var edited = Assert.Single(WareHouseConnect.SearchHBankAccount(new THBankAccount(), "0"), a => a._account_name == name);
            // The code stays the one given at creation, because the edit passed listed._bank_code
            // back.
            Assert.Equal(code, edited._bank_code);
            Assert.Equal("建设银行", edited._bank);
            // Sums the type "0" entries straight from the table. A total of 1000 shows that the
            // edit's 0 amount left the opening amount as it was; a zero entry, if stored, would
            // add nothing. Convert.ToDecimal turns the scalar result into a decimal.
            Assert.Equal(1000m, Convert.ToDecimal(MELREVIO.Server.DataAccess.DataMapper.Scalar(
                "select sum(price) from t_w_unit_account where code = @code and business_type = '0'", new System.Collections.Generic.Dictionary<string, object> { { "@code", code } })));
        }

        /// <summary>AddWareHouseViewModel.Save, then AddProductViewModel.Save for a goods item in that warehouse.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WarehouseAndGoodsAreAddedAndFound()
        {
            // No other test's data matters here, because the titles and codes are fresh.
            SignIn();
            string warehouseTitle = Unique("仓库");
            string warehouseCode = WareHouseConnect.GetSerialNo(Constants.WCK);
            // The warehouse save compares against Constants.SUCCESS, while the goods and category
            // saves compare against "1".
            Assert.Equal(Constants.SUCCESS, WareHouseConnect.UpdateorAddWWarehouse(new TWWarehouse { _warehouse_title = warehouseTitle, _warehouse_code = warehouseCode, _temp = 0 }));
            // Contains rather than Single: the filter is empty, so every warehouse is listed.
            Assert.Contains(WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "0"), w => w._warehouse_title == warehouseTitle);

            string title = Unique("矿泉水");
            string code = WareHouseConnect.GetSerialNo(Constants.WHP);
            // _mini_price 3 is the sale price. The stock-out helpers below reuse this figure.
            Assert.Equal("1", WareHouseConnect.UpdateorAddWGoods(new TWGoods { _goods_code = code, _goods_title = title, _warehouse_Code = warehouseCode, _mini_price = 3, _stop = 0, _sale_byzero = 0 }));

            // Searching by the fresh goods code must return exactly one item.
            var goods = Assert.Single(WareHouseConnect.SearchWGoods(new TWGoods { _goods_code = code }, "0"));
            Assert.Equal(title, goods._goods_title);
            Assert.Equal(3m, goods._mini_price);
        }

        /// <summary>PutInGoodsViewModel.Save: a stock-in slip with two lines, then its printed slip with its supplier; PutInStockViewModel lists it by its number.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockInSlipIsSavedAndListed()
        {
            // SignIn returns the signed-in user; its _hotel_code picks the hotel for the printed
            // slip below.
            var user = SignIn();
            var supplier = NewSupplier();
            string inCode = WareHouseConnect.GetSerialNo(Constants.WRKD);
            // _in_money 25 matches the lines: 2 × 10 + 1 × 5.
            var head = new TWGoodsIn { _in_code = inCode, _in_money = 25, _in_time = DateTime.Now, _in_type = "1", _supplier_code = supplier._supplier_code, _rebate = 100 };
            // Each StockedGoods(1) call makes a separate warehouse and goods item, so the two
            // lines are for different goods.
            var line = new TWGoodsInDetail { _in_code = inCode, _goods_code = StockedGoods(1)._goods_code, _goods_num = 2, _in_price = 10 };
            var other = new TWGoodsInDetail { _in_code = inCode, _goods_code = StockedGoods(1)._goods_code, _goods_num = 1, _in_price = 5 };

            // An empty TWUnitAccount goes with the save: no payment is booked for this stock-in.
            Assert.True(WareHouseConnect.SaveWGoodsIn(head, new[] { line, other }, new TWUnitAccount()));
            // The print source is looked up by slip number and hotel code and carries the
            // supplier's title, not its code.
            var print = HotelConnect.GetGoodInDataSource(inCode, user._hotel_code);
            Assert.Equal(supplier._supplier_title, print._supplier);
            // Shown renders the "GoodsInDoc" document and returns the text of the "OrderNo" and
            // "Sum" fields in that order.
            var shown = ClientPrintDocumentTests.Shown(print, "GoodsInDoc", "OrderNo", "Sum");
            // The sum is parsed back to a decimal, so the check does not depend on how the
            // document formats 25. Comparing both fields in one array reports them together.
            Assert.Equal(new object[] { inCode, 25m }, new object[] { shown[0], decimal.Parse(shown[1]) });

            // QueryWGoodsIn returns rows with InCode/InMoney properties, not the underscore fields
            // of the saved head.
            var slip = Assert.Single(WareHouseConnect.QueryWGoodsIn(new TWGoodsIn { _in_code = inCode }));
            Assert.Equal(inCode, slip.InCode);
            Assert.Equal(25m, slip.InMoney);
        }

        /// <summary>ProductMaintenanceViewModel.SaveTreeViewItemHandle adds a category; the tree reads it back by code.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void GoodsCategoryIsAddedAndFound()
        {
            SignIn();
            string code = WareHouseConnect.GetSerialNo(Constants.WFL);
            string title = Unique("饮料");
            // The parent code "-1" makes it a top-level category. _isChanged true with _isDeleted
            // false marks it as one to save.
            Assert.Equal("1", WareHouseConnect.UpdateorAddWGoodsCategory(new TWGoodsCategory { _cate_code = code, _cate_title = title, _parent_cate_code = "-1", _isChanged = true, _isDeleted = false }));

            var found = Assert.Single(WareHouseConnect.SearchWGoodsCategory(new TWGoodsCategory { _cate_code = code }));
            Assert.Equal(title, found._cate_title);
            // The saved category has an _id; the one sent had none.
            Assert.True(found._id.HasValue);
        }

        /// <summary>A warehouse with one goods item and a stock-in of <paramref name="num"/> at 10 each (AddWareHouse, AddProduct, PutInGoods).</summary>
        internal static WGoods StockedGoods(double num)
        {
            // Every call creates its own warehouse, so the stock of num at price 10 is all the
            // stock this goods item has anywhere.
            string warehouseCode = WareHouseConnect.GetSerialNo(Constants.WCK);
            Assert.Equal(Constants.SUCCESS, WareHouseConnect.UpdateorAddWWarehouse(new TWWarehouse { _warehouse_title = Unique("仓库"), _warehouse_code = warehouseCode, _temp = 0 }));
            string code = WareHouseConnect.GetSerialNo(Constants.WHP);
            Assert.Equal("1", WareHouseConnect.UpdateorAddWGoods(new TWGoods { _goods_code = code, _goods_title = Unique("毛巾"), _warehouse_Code = warehouseCode, _mini_price = 3, _stop = 0, _sale_byzero = 0 }));
            // One stock-in of num units at 10 each. For example, StockedGoods(3) leaves a store of
            // 3.
            PutIn(warehouseCode, code, num, 10);
            // Returns the store row, which carries _store_num, _warehouse_Code and _goods_code for
            // the caller's later checks.
            return StoreOf(code, warehouseCode);
        }

        /// <summary>PutInGoodsViewModel.Save: a stock-in slip of one line.</summary>
        private static void PutIn(string warehouseCode, string goodsCode, double num, decimal price)
        {
            string inCode = WareHouseConnect.GetSerialNo(Constants.WRKD);
            // The head's _in_money is price × num (3 at 10 gives 30). The warehouse code goes on
            // both the head and the line, and no supplier is set.
            Assert.True(WareHouseConnect.SaveWGoodsIn(
                new TWGoodsIn { _in_code = inCode, _in_money = price * (decimal)num, _in_time = DateTime.Now, _in_type = "1", _warehouse_code = warehouseCode, _rebate = 100 },
                new[] { new TWGoodsInDetail { _in_code = inCode, _goods_code = goodsCode, _goods_num = num, _in_price = price, _warehouse_code = warehouseCode } },
                new TWUnitAccount()));
        }

        /// <summary>A warehouse (AddWareHouseViewModel.Save) and a goods category (ProductMaintenanceViewModel.SaveTreeViewItemHandle).</summary>
        private static (string Warehouse, string Category) WarehouseAndCategory()
        {
            // Each call makes a new warehouse and a new top-level category, so two calls give two
            // separate places.
            string warehouseCode = WareHouseConnect.GetSerialNo(Constants.WCK);
            Assert.Equal(Constants.SUCCESS, WareHouseConnect.UpdateorAddWWarehouse(new TWWarehouse { _warehouse_title = Unique("仓库"), _warehouse_code = warehouseCode, _temp = 0 }));
            string categoryCode = WareHouseConnect.GetSerialNo(Constants.WFL);
            Assert.Equal("1", WareHouseConnect.UpdateorAddWGoodsCategory(new TWGoodsCategory { _cate_code = categoryCode, _cate_title = Unique("饮料"), _parent_cate_code = "-1", _isChanged = true, _isDeleted = false }));
            return (warehouseCode, categoryCode);
        }

        /// <summary>AddProductViewModel.Save of goods typed in by hand: name, the first unit of the list, category and warehouse.</summary>
        private static string GoodsByHand(string warehouseCode, string categoryCode)
        {
            // Unlike the tests above, the goods go through AddProductViewModel, so Save fills in
            // the code and the other fields that the view model derives.
            var vm = new AddProductViewModel(null);
            vm.Goods._goods_title = Unique("矿泉水");
            vm.Goods._mini_price = 3;
            // This takes the first unit the view model loaded; the goods test below checks that a
            // unit code was stored.
            vm.SelectUnit = vm.Units.FirstOrDefault();
            // Single fails unless the view model, built after WarehouseAndCategory, has loaded the
            // new category.
            vm.SelectCategory = vm.Categories.Single(c => c._cate_code == categoryCode);
            vm.SelectWarehouse = vm.Warehouses.Single(w => w._warehouse_code == warehouseCode);
            // Arguments run left to right, so the failure message is the ErrorTip that Save left
            // behind.
            Assert.True(vm.Save(), vm.ErrorTip);
            // The goods code is read after Save, because it was never set by hand.
            return vm.Goods._goods_code;
        }

        /// <summary>CheckOutStockViewModel.ExcuteSaveCommand: a slip of one line for the goods (its sale price) out of the warehouse.</summary>
        private static string GoodsOut(string warehouseCode, string supplierCode, string goodsCode, double num)
        {
            string outCode = WareHouseConnect.GetSerialNo(Constants.WCKD);
            // Priced at 3, the sale price given to all goods made here. The stock-out cost
            // reported later comes from the stock-in batches instead.
            var detail = new Model.HotelService.TWGoodsOutDetail { _goods_code = goodsCode, _out_num = num, _out_price = 3, _out_code = outCode };
            // The head total matches the single line: 3 × num.
            var head = new Model.HotelService.TWGoodsOut { _out_code = outCode, _out_price = 3 * (decimal)num, _out_time = DateTime.Now, _out_type = "1", _supplier_code = supplierCode, _out_warehouse_code = warehouseCode };
            // SaveWGoodsOut returns true when saved. Stock-outs larger than the stock throw
            // instead of returning false (see the refusal test).
            Assert.True(WareHouseConnect.SaveWGoodsOut(head, new[] { detail }, new TWUnitAccount { _price = 0 }));
            // The slip number lets the report test pick out this slip's lines.
            return outCode;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void GoodsAreAddedByHandInTwoCategories()
        {
            SignIn();
            // Two separate warehouse/category pairs, so the second goods item cannot fall into the
            // first one's category.
            var first = WarehouseAndCategory();
            var second = WarehouseAndCategory();

            foreach (var place in new[] { first, second })
            {
                string code = GoodsByHand(place.Warehouse, place.Category);
                var goods = Assert.Single(WareHouseConnect.SearchWGoods(new TWGoods { _goods_code = code }, "0"));
                Assert.Equal(place.Category, goods._cate_code);
                // The unit picked in GoodsByHand was stored as a unit code.
                Assert.False(string.IsNullOrEmpty(goods._unit_code));

                // 商品维护: the category picked in the tree (a top one: all goods) lists the goods with its category's and unit's titles.
                var screen = new ProductMaintenanceViewModel();
                var category = screen.GoodsCategoryList.Single(c => c._cate_code == place.Category);
                // A top-level category is picked, as in the tree; the goods are then listed with
                // their category and unit titles.
                screen.QueryWGoodsBySelectCategory(category);
                var row = screen.GoodsesList.Single(g => g._goods_code == code);
                Assert.Equal(category._cate_title, row._cate_title);
                // The unit title expected is looked up by the unit code stored on the goods.
                Assert.Equal(WareHouseConnect.SearchWGoodsUnit(new TWGoodsUnit { _unit_code = goods._unit_code }).Single()._unit_title, row._unit_title);
            }
        }

        /// <summary>
        /// The goods cells of PutInGoodsViewModel and CheckOutStockViewModel offer goods added in 新增货品 (AddProductViewModel)
        /// for the first letters of their spelling.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void GoodsAddedByHandAreOfferedForTheFirstLettersOfTheirSpelling()
        {
            SignIn();
            // The returned supplier is not used. The call only makes sure a supplier exists when
            // the two view models load.
            NewSupplier();
            var place = WarehouseAndCategory();
            string code = GoodsByHand(place.Warehouse, place.Category);
            // One unit is put in stock so the goods have stock in the warehouse.
            PutIn(place.Warehouse, code, 1, 10);
            // The first five characters of the stored spelling are what a user would type.
            // Substring throws if _spell is shorter than five.
            string typed = Assert.Single(WareHouseConnect.SearchWGoods(new TWGoods { _goods_code = code }, "0"))._spell.Substring(0, 5);
            Assert.StartsWith("kqs", typed);

            var putIn = new PutInGoodsViewModel();
            // Typing into the first line's GoodsName fills ObsTwGoodses with the matching goods.
            putIn.ObservableCollection[0].GoodsName = typed;
            Assert.Contains(putIn.ObsTwGoodses, g => g._goods_code == code);

            var checkOut = new CheckOutStockViewModel();
            // The test's warehouse is chosen before typing, as in the stock-out window.
            checkOut.SelectTwWarehouse = checkOut.TwWarehouses.Single(w => w._warehouse_code == place.Warehouse);
            checkOut.ObservableCollection[0].GoodsName = typed;
            Assert.Contains(checkOut.ObsTwGoodses, g => g._goods_code == code);
        }

        /// <summary>
        /// PutInGoodsViewModel: goods picked from a line's drop-down price that line at the goods' price, and a deleted
        /// line's amount leaves the slip's total.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockInTotalFollowsThePickedGoodsAndTheDeletedLine()
        {
            SignIn();
            NewSupplier();
            // Two StockedGoods items, both with a sale price of 3, read back through the "1"
            // search.
            var first = Assert.Single(WareHouseConnect.SearchWGoods(new TWGoods { _goods_code = StockedGoods(1)._goods_code }, "1"));
            var second = Assert.Single(WareHouseConnect.SearchWGoods(new TWGoods { _goods_code = StockedGoods(1)._goods_code }, "1"));
            var vm = new PutInGoodsViewModel();
            var line = vm.ObservableCollection[0];
            var other = vm.ObservableCollection[1];

            // CuttentGoods has to be set first, because SelectWoods fills whichever line is
            // current.
            vm.CuttentGoods = line;
            vm.SelectWoods(first);
            // Only the first line's quantity is changed; the second keeps the count it gets when
            // its goods are picked.
            line._goods_num = 2;
            vm.CuttentGoods = other;
            vm.SelectWoods(second);
            // The second line is priced at the goods' price of 3, not the stock-in price of 10: 1
            // × 3.
            Assert.Equal(3m, other.TotalMoney);
            // Slip total is 2 × 3 + 1 × 3 = 9.
            Assert.Equal(9m, vm.GoodsIn._in_money);

            // Deleting the first line removes its 6, leaving 3.
            vm.DelCommand.Execute(line);
            Assert.Equal(3m, vm.GoodsIn._in_money);
        }

        /// <summary>
        /// CheckOutStockViewModel: a line whose quantity cell is cleared counts as nothing, and a deleted line's amount
        /// leaves the slip's amount.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockOutAmountFollowsAClearedQuantityAndTheDeletedLine()
        {
            SignIn();
            NewSupplier();
            // Two items with 3 in stock each, so the out counts below stay within stock.
            var first = StockedGoods(3);
            var second = StockedGoods(3);
            var vm = new CheckOutStockViewModel();
            var line = vm.ObservableCollection[0];
            var other = vm.ObservableCollection[1];

            vm.CuttentGoods = line;
            vm.SelectWoods(first);
            // A null quantity makes the only filled line worth 0, not an error.
            line._out_num = null;
            Assert.Equal(0m, vm.GoodsOut.OutMoney);
            line._out_num = 2;
            vm.CuttentGoods = other;
            vm.SelectWoods(second);
            // With _mini_price 3, the total is 2 × 3 + 1 × 3 = 9. The cast lets the double product
            // be compared as a decimal.
            Assert.Equal((decimal)(2 * first._mini_price + second._mini_price), vm.GoodsOut.OutMoney);

            vm.DelCommand.Execute(line);
            // Only the second line is left, worth 1 × its price.
            Assert.Equal((decimal)second._mini_price, vm.GoodsOut.OutMoney);
        }

        /// <summary>A stock out of 4 from batches of 3 at 10 and 3 at 12 takes the first batch whole and one of the second.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockOutTakesTheOldestBatchFirst()
        {
            SignIn();
            var place = WarehouseAndCategory();
            // The goods are made by hand, so the only stock is the two batches below: 3 at 10,
            // then 3 at 12.
            string code = GoodsByHand(place.Warehouse, place.Category);
            PutIn(place.Warehouse, code, 3, 10);
            PutIn(place.Warehouse, code, 3, 12);

            // The supplier is a fresh one; its code is all the out slip needs from it.
            string outCode = GoodsOut(place.Warehouse, NewSupplier()._supplier_code, code, 4);

            // 6 − 4 leaves 2 in stock.
            Assert.Equal(2d, StoreOf(code, place.Warehouse)._store_num);
            // The slip as the stock-out detail report lists it: one line per batch taken from, at its price and count;
            // the stock-out summary adds them up.
            var par = new Model.WWarehouseService.ReportInPutParStore { WareHouseCode = place.Warehouse, StartTime = DateTime.Today, EndTime = DateTime.Today.AddDays(1) };
            // The report window runs from today to tomorrow, so it covers today's slip. Lines are
            // ordered by price so the older, cheaper batch comes first.
            var lines = WareHouseConnect.SelectPutOutDetailReport(par).Where(l => l._code == outCode).OrderBy(l => l._out_price).ToList();
            // Lines are listed at batch cost, not at the 3 charged on the slip.
            Assert.Equal(new[] { 10m, 12m }, lines.Select(l => l._out_price.Value));
            // The whole first batch (3) and one unit of the second.
            Assert.Equal(new[] { 3d, 1d }, lines.Select(l => l._goods_num.Value));
            var sum = Assert.Single(WareHouseConnect.SelectPutOutSummaryReport(par), l => l._goods_code == code);
            Assert.Equal(4d, sum._goods_num);
            // The summary adds them up: 3 × 10 + 1 × 12 = 42.
            Assert.Equal(42m, sum._total_money);
        }

        /// <summary>CheckOutStockViewModel shows the server's refusal of an out larger than the stock; the stock stays.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockOutBeyondStockIsRefusedAndLeavesTheStock()
        {
            SignIn();
            var goods = StockedGoods(3);

            // ThrowsAny also accepts derived exception types. Five out of a stock of 3 is refused
            // by the server, not by the client.
            var ex = Assert.ThrowsAny<Exception>(() => GoodsOut(goods._warehouse_Code, NewSupplier()._supplier_code, goods._goods_code, 5));
            Assert.Contains("库存数量不够", ex.Message);
            // The refused slip changed nothing; the stock is still 3.
            Assert.Equal(3d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
        }

        /// <summary>The goods drop-down of the loss/overage and count windows: SelectTWGoodsStore in the chosen warehouse.</summary>
        internal static WGoods StoreOf(string goodsCode, string warehouseCode)
        {
            // The "1" mode with both codes set must return exactly one store row, which gives
            // callers the current _store_num.
            return Assert.Single(WareHouseConnect.SelectTWGoodsStore(new TWGoods { _goods_code = goodsCode, _warehouse_Code = warehouseCode }, "1"));
        }

        /// <summary>LossOverDetailViewModel.Save as 报损: the goods leave the warehouse's stock.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void LossIsBookedOutOfStock()
        {
            SignIn();
            var goods = StockedGoods(3);
            Assert.Equal(3d, goods._store_num);

            // _voucher_type 1 books a loss. One unit leaves a stock of 3.
            Assert.True(WareHouseConnect.SaveWLossOverflow(new TWLossOverflow { _voucher_type = 1, _warehouse_code = goods._warehouse_Code },
                new[] { new TWLossOverflowDetail { _goods_code = goods._goods_code, _num = 1 } }));

            // 3 − 1 = 2.
            Assert.Equal(2d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
        }

        /// <summary>
        /// LossOverDetailViewModel shows the server's refusal of a loss larger than the stock in ErrorTip; a refused voucher
        /// leaves the stock of its earlier lines as it was.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void LossBeyondStockIsRefused()
        {
            SignIn();
            var goods = StockedGoods(1);

            // The first line alone would fit the stock of 1; the second asks for 5 and makes the
            // whole voucher fail.
            var ex = Assert.ThrowsAny<Exception>(() => WareHouseConnect.SaveWLossOverflow(new TWLossOverflow { _voucher_type = 1, _warehouse_code = goods._warehouse_Code },
                new[] { new TWLossOverflowDetail { _goods_code = goods._goods_code, _num = 1 }, new TWLossOverflowDetail { _goods_code = goods._goods_code, _num = 5 } }));
            Assert.Contains("库存数量不够", ex.Message);
            // Still 1: the first line's unit was not taken either.
            Assert.Equal(1d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
        }

        /// <summary>OverDeatilViewModel.Save: a count above the book quantity is booked as 报溢 of the difference.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void StockCountSurplusIsBookedAsOverage()
        {
            SignIn();
            // Book stock is 2; the count below finds 5.
            var goods = StockedGoods(2);

            // _voucher_type 2 books an overage. The line carries the difference, 5 − 2 = 3, not
            // the counted figure.
            Assert.True(WareHouseConnect.SaveWLossOverflow(new TWLossOverflow { _voucher_type = 2, _warehouse_code = goods._warehouse_Code },
                new[] { new TWLossOverflowDetail { _goods_code = goods._goods_code, _num = 5 - goods._store_num } }));

            // 2 + 3 = 5.
            Assert.Equal(5d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
        }

        /// <summary>AllotDetailViewModel.Save: goods move from the out warehouse's stock into the in warehouse's.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void TransferMovesStockBetweenWarehouses()
        {
            SignIn();
            var goods = StockedGoods(3);
            // A second, empty warehouse to transfer into.
            string inWarehouse = WareHouseConnect.GetSerialNo(Constants.WCK);
            Assert.Equal(Constants.SUCCESS, WareHouseConnect.UpdateorAddWWarehouse(new TWWarehouse { _warehouse_title = Unique("仓库"), _warehouse_code = inWarehouse, _temp = 0 }));

            // the new warehouse holds none of the goods, whatever another hotel's warehouse of the same code holds
            Func<Exception> transferBack = () => Assert.ThrowsAny<Exception>(() => WareHouseConnect.SaveWStoreAllot(new TWStoreAllot { _out_ware_code = inWarehouse, _in_ware_code = goods._warehouse_Code },
                new[] { new TWAllotDetail { _goods_code = goods._goods_code, _goods_num = 1 } }));
            // The transfer stores its shortage message differently from the stock-out and loss
            // refusals, so the expected text differs.
            Assert.Contains("库存不足", transferBack().Message);
            var args = new System.Collections.Generic.Dictionary<string, object> { { "@w", inWarehouse }, { "@g", goods._goods_code } };
            // Writes 100 units of the same goods under the same warehouse code but another hotel
            // code, straight into the store table.
            MELREVIO.Server.DataAccess.DataMapper.Execute("insert into t_w_goods_store (hotel_code, warehouse_code, goods_code, store_num) values ('H0002', @w, @g, 100)", args);
            try
            {
                // Still refused, so the stock check counts only the signed-in hotel's rows.
                Assert.Contains("库存不足", transferBack().Message);
            }
            finally
            {
                // The delete runs even if the assert fails, so the foreign row never reaches later
                // tests.
                MELREVIO.Server.DataAccess.DataMapper.Execute("delete from t_w_goods_store where hotel_code = 'H0002' and warehouse_code = @w", args);
            }

            // Moving 2 of the 3 from the goods' own warehouse succeeds.
            Assert.Equal(Constants.SUCCESS, WareHouseConnect.SaveWStoreAllot(new TWStoreAllot { _out_ware_code = goods._warehouse_Code, _in_ware_code = inWarehouse },
                new[] { new TWAllotDetail { _goods_code = goods._goods_code, _goods_num = 2 } }));

            Assert.Equal(1d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
            // 3 − 2 leaves 1 in the source warehouse, and 0 + 2 makes 2 in the new one.
            Assert.Equal(2d, StoreOf(goods._goods_code, inWarehouse)._store_num);

            // a transfer whose second line is short moves nothing, not even its first line
            var other = StockedGoods(1);
            // The first line (1 of the 2 held) would pass on its own, but the short second line
            // refuses the whole transfer.
            Assert.Contains("库存不足", Assert.ThrowsAny<Exception>(() => WareHouseConnect.SaveWStoreAllot(new TWStoreAllot { _out_ware_code = inWarehouse, _in_ware_code = goods._warehouse_Code },
                new[] { new TWAllotDetail { _goods_code = goods._goods_code, _goods_num = 1 }, new TWAllotDetail { _goods_code = other._goods_code, _goods_num = 1 } })).Message);
            // Both stores keep the counts from before the refused transfer, so the first line was
            // not moved either.
            Assert.Equal(2d, StoreOf(goods._goods_code, inWarehouse)._store_num);
            Assert.Equal(1d, StoreOf(goods._goods_code, goods._warehouse_Code)._store_num);
        }
    }
}
