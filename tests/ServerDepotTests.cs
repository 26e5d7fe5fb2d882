/*
 * Exercises the depot jobs of WWarehouseService against MariaDB inside ServerCall.Admin().
 * Warehouses, goods, categories and suppliers are added, stock is moved in, out, lost and found,
 * and the stored stock and ledgers are read back. Most stock tests start from PutIn, which leaves
 * 10 items bought at 2.5 each, and read the stock row through Stock. Codes are drawn per test
 * instance. Dispose, called by xUnit after each test, deletes by those codes across every table
 * the jobs write. Some tests insert rows for the hotel code H0002 to show that duplicate checks,
 * searches and deletes keep to the session's hotel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Service.Depot.Impl;
using Xunit;

namespace MELREVIO.Tests
{
    /// <summary>Depot jobs (warehouses, goods, stock in, out, loss and overflow), called on WWarehouseService against MariaDB.</summary>
    public class ServerDepotTests : IDisposable
    {
        /// <summary>
        /// Codes drawn anew for each test instance; the goods code also serves as the category code
        /// in the category test.
        /// </summary>
        private readonly string warehouse = ServerCall.NewCode("WH");
        private readonly string goods = ServerCall.NewCode("G");
        /// <summary>
        /// The in and out codes also key the unit-account rows that each movement leaves.
        /// </summary>
        private readonly string inCode = ServerCall.NewCode("IN");
        private readonly string outCode = ServerCall.NewCode("OUT");
        private readonly string supplier = ServerCall.NewCode("SUP");

        public void Dispose()
        {
            ServerCall.Sql("delete from t_w_warehouse where warehouse_code = @p0", warehouse);
            ServerCall.Sql("delete from t_w_goods where goods_code = @p0", goods);
            ServerCall.Sql("delete from t_w_goods_store where goods_code = @p0", goods);
            ServerCall.Sql("delete from t_w_goods_in_detail where goods_code = @p0", goods);
            ServerCall.Sql("delete from t_w_goods_out_detail where goods_code = @p0", goods);
            ServerCall.Sql("delete from t_w_loss_overflow_detail where goods_code = @p0", goods);
            ServerCall.Sql("delete from t_w_loss_overflow where warehouse_code = @p0", warehouse);
            ServerCall.Sql("delete from t_w_goods_in where warehouse_code = @p0", warehouse);
            ServerCall.Sql("delete from t_w_goods_out where out_warehouse_code = @p0", warehouse);
            // Each goods in and out leaves a unit-account row under its own code, even when passed
            // an empty TWUnitAccount, as GoodsInRaisesTheStock asserts.
            ServerCall.Sql("delete from t_w_unit_account where code in (@p0, @p1)", inCode, outCode);
            ServerCall.Sql("delete from t_w_goods_category where cate_code = @p0", goods);
            ServerCall.Sql("delete from t_w_supplier where supplier_code = @p0", supplier);
            ServerCall.Sql("delete from t_w_supplier_schedule where supplier_code = @p0", supplier);
            // This also removes the H0002 unit-account row that the supplier test inserts and
            // leaves standing after its delete.
            ServerCall.Sql("delete from t_w_unit_account where supplier_code = @p0", supplier);
        }

        /// <summary>
        /// Reads the one stock row of this goods in this warehouse; Single throws if there is none
        /// or more than one.
        /// </summary>
        private TWGoodsStore Stock(WWarehouseService service)
        {
            return service.SearchWGoodsStore(new TWGoodsStore { WarehouseCode = warehouse, GoodsCode = goods }).Single();
        }

        /// <summary>A warehouse and a goods item with 10 in stock bought at 2.5.</summary>
        private void PutIn(WWarehouseService service)
        {
            // UpdateorAddWWarehouse answers Constants.SUCCESS, while UpdateorAddWGoods answers the
            // string "1".
            Assert.Equal(Constants.SUCCESS, service.UpdateorAddWWarehouse(new TWWarehouse { WarehouseCode = warehouse, WarehouseTitle = "仓" + warehouse }));
            Assert.Equal("1", service.UpdateorAddWGoods(new TWGoods { GoodsCode = goods, GoodsTitle = "水" + goods, WarehouseCode = warehouse }));
            // InMoney 25 is 10 × 2.5; the empty TWUnitAccount records no payment.
            Assert.True(service.SaveWGoodsIn(
                new TWGoodsIn { InCode = inCode, WarehouseCode = warehouse, InMoney = 25m, InType = "1" },
                new List<TWGoodsInDetail> { new TWGoodsInDetail { InCode = inCode, WarehouseCode = warehouse, GoodsCode = goods, GoodsNum = 10, InPrice = 2.5m } },
                new TWUnitAccount()));
        }

        /// <summary>
        /// A duplicate title in the same hotel is refused with ERROR2, while the same title held by
        /// another hotel does not block a rename.
        /// </summary>
        [Fact]
        public void WarehouseIsAddedAndASecondWithTheSameTitleRefused()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddWWarehouse(new TWWarehouse { WarehouseCode = warehouse, WarehouseTitle = "仓" + warehouse }));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddWWarehouse(new TWWarehouse { WarehouseCode = warehouse + "2", WarehouseTitle = "仓" + warehouse }));
                TWWarehouse stored = service.SearchWWarehouse(new TWWarehouse { WarehouseCode = warehouse }).Single();
                // Saved under the session hotel, though none was given.
                Assert.Equal(ServerCall.Hotel, stored.HotelCode);

                // renamed to the title and code of another hotel's warehouse: the record itself is updated
                ServerCall.Sql("insert into t_w_warehouse (hotel_code, warehouse_code, warehouse_title) values ('H0002', @p0, @p1)", warehouse, "新" + warehouse);
                // Renaming to a title taken in H0002 succeeds, so the duplicate check keeps to the
                // session hotel. Single on the next search shows it also leaves out H0002's row
                // with the same code.
                stored.WarehouseTitle = "新" + warehouse;
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddWWarehouse(stored));
                Assert.Equal("新" + warehouse, service.SearchWWarehouse(new TWWarehouse { WarehouseCode = warehouse }).Single().WarehouseTitle);
            }
        }

        /// <summary>
        /// Goods in: 10 at 2.5 raise the stock to 10 with a total amount of 25, and leave a header
        /// and one unit-account row.
        /// </summary>
        [Fact]
        public void GoodsInRaisesTheStock()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                PutIn(service);
                TWGoodsStore stock = Stock(service);
                Assert.Equal(10d, stock.StoreNum);
                Assert.Equal(25m, stock.TotalAmount);
                Assert.NotEmpty(service.SearchWGoodsIn(new TWGoodsIn { InCode = inCode }));
                // Exactly one unit-account row, though PutIn passed an empty TWUnitAccount.
                Assert.Single(service.SearchWUnitAccount(new TWUnitAccount { Code = inCode }));
            }
        }

        /// <summary>
        /// An out of 4 from the single batch of 10 at 2.5.
        /// </summary>
        [Fact]
        public void GoodsOutLowersTheStockFirstInFirstOut()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                PutIn(service);
                // No unit account is passed (null) for this out of OutType 1.
                Assert.True(service.SaveWGoodsOut(
                    new TWGoodsOut { OutCode = outCode, OutWarehouseCode = warehouse, OutType = "1" },
                    new List<TWGoodsOutDetail> { new TWGoodsOutDetail { OutCode = outCode, GoodsCode = goods, OutNum = 4 } },
                    null));
                Assert.Equal(6d, Stock(service).StoreNum);
                TWGoodsOutDetail detail = service.SearchWGoodsOutDetail(new TWGoodsOutDetail { OutCode = outCode }).Single();
                Assert.Equal(4d, detail.OutNum);
                // The out price comes from the batch taken, the goods-in line at 2.5.
                Assert.Equal(2.5m, detail.OutPrice);
                // The 4 consumed is written back onto the goods-in line itself, first in first
                // out.
                Assert.Equal(4d, service.SearchWGoodsInDetail(new TWGoodsInDetail { InCode = inCode }).Single().OutNum);
            }
        }

        /// <summary>
        /// An out of 11 against 10 in stock throws and leaves no out header behind.
        /// </summary>
        [Fact]
        public void GoodsOutBeyondTheStockIsRefused()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                PutIn(service);
                Assert.ThrowsAny<Exception>(() => service.SaveWGoodsOut(
                    new TWGoodsOut { OutCode = outCode, OutWarehouseCode = warehouse, OutType = "1" },
                    new List<TWGoodsOutDetail> { new TWGoodsOutDetail { OutCode = outCode, GoodsCode = goods, OutNum = 11 } },
                    null));
                // After the failure, no header is left under the out code.
                Assert.Empty(service.SearchWGoodsOut(new TWGoodsOut { OutCode = outCode }));
            }
        }

        /// <summary>
        /// VoucherType 1 lowers the stock by its count and VoucherType 2 raises it: 10 − 3 = 7,
        /// then 7 + 2 = 9.
        /// </summary>
        [Fact]
        public void LossLowersAndOverflowRaisesTheStock()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                PutIn(service);
                Assert.True(service.SaveWLossOverflow(new TWLossOverflow { WarehouseCode = warehouse, VoucherType = 1 },
                    new List<TWLossOverflowDetail> { new TWLossOverflowDetail { GoodsCode = goods, Num = 3 } }));
                Assert.Equal(7d, Stock(service).StoreNum);
                Assert.True(service.SaveWLossOverflow(new TWLossOverflow { WarehouseCode = warehouse, VoucherType = 2 },
                    new List<TWLossOverflowDetail> { new TWLossOverflowDetail { GoodsCode = goods, Num = 2 } }));
                Assert.Equal(9d, Stock(service).StoreNum);
            }
        }

        /// <summary>
        /// SaveWGoods_in adds goods with an opening stock in one call; a second goods with the same
        /// title is refused with "2".
        /// </summary>
        [Fact]
        public void NewGoodsWithOpeningStockIsAddedAndASecondOfTheSameNameRefused()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddWWarehouse(new TWWarehouse { WarehouseCode = warehouse, WarehouseTitle = "仓" + warehouse }));
                // Opening stock of 5 at 2, with InCode left unset on both the header and the line.
                List<TWGoodsInDetail> opening = new List<TWGoodsInDetail> { new TWGoodsInDetail { WarehouseCode = warehouse, GoodsCode = goods, GoodsNum = 5, InPrice = 2m } };
                Assert.Equal("1", service.SaveWGoods_in(new TWGoods { GoodsCode = goods, GoodsTitle = "茶" + goods, Stop = 0 }, new TWGoodsIn(), opening, new TWUnitAccount()));
                Assert.Equal(5d, Stock(service).StoreNum);
                // The total amount of 10 is 5 × 2.
                Assert.Equal(10m, Stock(service).TotalAmount);
                // Same title, different code and no opening lines: the answer is "2" and no second
                // goods is stored, as the title search then finds one.
                Assert.Equal("2", service.SaveWGoods_in(new TWGoods { GoodsCode = goods + "2", GoodsTitle = "茶" + goods, Stop = 0 }, new TWGoodsIn(), new List<TWGoodsInDetail>(), new TWUnitAccount()));
                Assert.Single(service.SearchTWGoods(new TWGoods { GoodsTitle = "茶" + goods }));
            }
        }

        /// <summary>
        /// A category in use by goods cannot be deleted; once the goods is gone, it can.
        /// </summary>
        [Fact]
        public void CategoryWithGoodsIsKept()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                // The category is keyed by the goods code, which is how Dispose finds it by
                // cate_code.
                Assert.Equal("1", service.UpdateorAddWGoodsCategory(new TWGoodsCategory { CateCode = goods, CateTitle = "饮料" + goods, ParentCateCode = "0" }));
                TWGoodsCategory category = service.SearchWGoodsCategory(new TWGoodsCategory { CateCode = goods }).Single();
                Assert.Equal("1", service.UpdateorAddWGoods(new TWGoods { GoodsCode = goods, GoodsTitle = "水" + goods, CateCode = goods }));
                // Refused with ERROR2 while goods still points to the category.
                Assert.Equal(Constants.ERROR2, service.DeleteWGoodsCategory(category));

                Assert.True(service.DeleteWGoods(new TWGoods { GoodsCode = goods }));
                Assert.Equal(Constants.SUCCESS, service.DeleteWGoodsCategory(category));
                Assert.Empty(service.SearchWGoodsCategory(new TWGoodsCategory { CateCode = goods }));
            }
        }

        /// <summary>
        /// The payable row sums a supplier's purchases, returns and payments, and deleting the
        /// supplier keeps another hotel's accounts with the same supplier code.
        /// </summary>
        [Fact]
        public void SupplierPayableShowsPurchasesPaymentsAndReturns()
        {
            using (ServerCall.Admin())
            {
                WWarehouseService service = new WWarehouseService();
                Assert.Equal("1", service.UpdateorAddWSupplier(new TWSupplier { SupplierCode = supplier, SupplierTitle = "供应商" + supplier, Stop = 0 }, new TWSupplierSchedule { SupplierCode = supplier }));
                // The same title under a new code is refused within the session hotel.
                Assert.Equal(Constants.ERROR2, service.UpdateorAddWSupplier(new TWSupplier { SupplierCode = supplier + "2", SupplierTitle = "供应商" + supplier, Stop = 0 }, new TWSupplierSchedule { SupplierCode = supplier + "2" }));
                // renamed to the title of another hotel's supplier: the record itself is updated
                ServerCall.Sql("insert into t_w_supplier (hotel_code, supplier_code, supplier_title) values ('H0002', @p0, @p1)", supplier, "新供应商" + supplier);
                // Single: the search leaves out the H0002 supplier with the same code that was
                // inserted just above.
                TWSupplier stored = service.SearchWSupplier(new TWSupplier { SupplierCode = supplier }).Single();
                stored.SupplierTitle = "新供应商" + supplier;
                // Renaming to H0002's title succeeds, here with an empty schedule.
                Assert.Equal("1", service.UpdateorAddWSupplier(stored, new TWSupplierSchedule()));
                Assert.Equal("新供应商" + supplier, service.SearchWSupplier(new TWSupplier { SupplierCode = supplier }).Single().SupplierTitle);
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddWWarehouse(new TWWarehouse { WarehouseCode = warehouse, WarehouseTitle = "仓" + warehouse }));
                Assert.Equal("1", service.UpdateorAddWGoods(new TWGoods { GoodsCode = goods, GoodsTitle = "水" + goods, WarehouseCode = warehouse }));

                // bought 10 at 2.5, 10 of it paid at once by bank
                Assert.True(service.SaveWGoodsIn(
                    new TWGoodsIn { InCode = inCode, WarehouseCode = warehouse, SupplierCode = supplier, InMoney = 25m, InType = "1" },
                    new List<TWGoodsInDetail> { new TWGoodsInDetail { InCode = inCode, WarehouseCode = warehouse, GoodsCode = goods, GoodsNum = 10, InPrice = 2.5m } },
                    new TWUnitAccount { Price = 10m, BankCode = "XJ" }));
                // 2 sent back to the supplier
                Assert.True(service.SaveWGoodsOut(
                    new TWGoodsOut { OutCode = outCode, OutWarehouseCode = warehouse, SupplierCode = supplier, OutType = "2", OutPrice = 5m },
                    new List<TWGoodsOutDetail> { new TWGoodsOutDetail { OutCode = outCode, GoodsCode = goods, OutNum = 2 } },
                    new TWUnitAccount()));

                // Single picks this supplier's row from the list of all suppliers. cg holds the 25
                // bought, th the 5 of the return, fk the 10 paid at purchase, and tk stays 0.
                Hashtable row = service.SelectTWAccountsPayable(new TWUnitAccount()).Single(r => (string)r["supplier_code"] == supplier);
                Assert.Equal(25m, Convert.ToDecimal(row["cg"]));
                Assert.Equal(5m, Convert.ToDecimal(row["th"]));
                Assert.Equal(10m, Convert.ToDecimal(row["fk"]));
                Assert.Equal(0m, Convert.ToDecimal(row["tk"]));

                // deleted with this hotel's accounts only, not with those of another hotel's supplier of the same code
                ServerCall.Sql("insert into t_w_unit_account (hotel_code, supplier_code, code) values ('H0002', @p0, @p0)", supplier);
                // Deletes this hotel's supplier and its accounts. The search by example on the
                // supplier code alone then finds only H0002's row.
                Assert.True(service.DeleteWSupplier(new TWSupplier { SupplierCode = supplier }));
                Assert.Equal("H0002", DataMapper.Search(new TWUnitAccount { SupplierCode = supplier }).Single().HotelCode);
            }
        }
    }
}
