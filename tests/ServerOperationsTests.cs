/*
 * Exercises the settlement-item, check-in-standard and system-constant operations of HotelService
 * against the database. It checks the result code each returns for success, duplicates, items
 * still in use and missing rows. Every instance works under its own random hotel code. Dispose
 * deletes that code's rows from the four tables the tests touch, including accounts rows a test
 * inserts by hand. Each test runs its steps in order, because later steps read rows that earlier
 * ones wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;
using Xunit;

namespace MELREVIO.Server.Tests
{
    /// <summary>Operations the client's settings screens rest on, called on the service class against MariaDB.</summary>
    public class ServerOperationsTests : IDisposable
    {
        /// <summary>
        /// Twelve characters, TOPS plus eight hex digits, unique per test instance because xUnit
        /// makes one instance per test.
        /// </summary>
        private readonly string hotel = "TOPS" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            var args = new Dictionary<string, object> { { "@h", hotel } };
            DataMapper.Execute("delete from t_h_settlement where hotel_code = @h", args);
            DataMapper.Execute("delete from t_h_standard where hotel_code = @h", args);
            DataMapper.Execute("delete from t_h_sys_constant where hotel_code = @h", args);
            DataMapper.Execute("delete from t_h_accounts where hotel_code = @h", args);
        }

        [Fact]
        public void SettlementItemIsAddedUpdatedAndDeleted()
        {
            HotelService service = new HotelService();
            THSettlement item = new THSettlement { HotelCode = hotel, Code = "YW-JS-ZDY-TEST", Name = "test pay", ParentCode = "YW-JS-ZDY", Type = "1" };
            Assert.Equal(Constants.SUCCESS, service.UpdateorAddHSettlement(item));
            // A second add with the same code is refused with ERROR2 rather than overwriting the
            // first.
            Assert.Equal(Constants.ERROR2, service.UpdateorAddHSettlement(new THSettlement { HotelCode = hotel, Code = "YW-JS-ZDY-TEST", Name = "again", ParentCode = "YW-JS-ZDY" }));

            // ParentCode here carries a quoted, comma-separated list of parent codes, and only the
            // one item added under this hotel comes back.
            THSettlement stored = Assert.Single(service.SearchHSettlement(new THSettlement { HotelCode = hotel, ParentCode = "'YW-JS-ZDY','YW-JS-OTHER'" }));
            stored.Name = "renamed";
            // The item as read back is updated, so this call succeeds where the second add above
            // failed.
            Assert.Equal(Constants.SUCCESS, service.UpdateorAddHSettlement(stored));
            Assert.Equal("renamed", service.SearchHSettlement(new THSettlement { HotelCode = hotel, Code = "YW-JS-ZDY-TEST" }).Single().Name);

            // An accounts row whose type is the item's code makes the delete refuse with ERROR2.
            // Once that row is gone, the same delete succeeds.
            DataMapper.Execute("insert into t_h_accounts (hotel_code, type, money) values (@h, 'YW-JS-ZDY-TEST', 1)", new Dictionary<string, object> { { "@h", hotel } });
            Assert.Equal(Constants.ERROR2, service.DeleteHSettlement(stored));
            DataMapper.Execute("delete from t_h_accounts where hotel_code = @h", new Dictionary<string, object> { { "@h", hotel } });
            Assert.Equal(Constants.SUCCESS, service.DeleteHSettlement(stored));
            Assert.Empty(service.SearchHSettlement(new THSettlement { HotelCode = hotel, Code = "YW-JS-ZDY-TEST" }));
        }

        [Fact]
        public void CheckInStandardIsSavedUpdatedAndDeleted()
        {
            HotelService service = new HotelService();
            THStandard standard = new THStandard { HotelCode = hotel, StandardCode = "S1", StandardName = "全天房", DayFullTime = 14 };
            Assert.Equal(Constants.SUCCESS, service.SaveHStandard(standard));
            // Names must be unique within a hotel: S2 under S1's name is refused with ERROR2 even
            // though its code differs.
            Assert.Equal(Constants.ERROR2, service.SaveHStandard(new THStandard { HotelCode = hotel, StandardCode = "S2", StandardName = "全天房" }));
            Assert.Equal(Constants.SUCCESS, service.SaveHStandard(new THStandard { HotelCode = hotel, StandardCode = "S2", StandardName = "钟点房" }));

            // An update to a name that S2 already holds is refused the same way.
            Assert.Equal(Constants.ERROR2, service.UpdateHStandard(new THStandard { HotelCode = hotel, StandardCode = "S1", StandardName = "钟点房" }));
            Assert.Equal(Constants.SUCCESS, service.UpdateHStandard(new THStandard { HotelCode = hotel, StandardCode = "S1", StandardName = "全天房2", DayFullTime = 12 }));
            THStandard stored = service.SearchHStandard(new THStandard { HotelCode = hotel, StandardCode = "S1" }).Single();
            Assert.Equal("全天房2", stored.StandardName);
            Assert.Equal(12, stored.DayFullTime);
            Assert.Equal("全天房2", service.SelectNameByCode(new THStandard { HotelCode = hotel, StandardCode = "S1" }));

            Assert.Equal(Constants.SUCCESS, service.DeleteHStandard(new THStandard { HotelCode = hotel, StandardCode = "S1" }));
            // Deleting S1 a second time finds nothing and returns ERROR3. The closing Single shows
            // that S2 is left.
            Assert.Equal(Constants.ERROR3, service.DeleteHStandard(new THStandard { HotelCode = hotel, StandardCode = "S1" }));
            Assert.Single(service.SearchHStandard(new THStandard { HotelCode = hotel }));
        }

        [Fact]
        public void SystemConstantsAreUpdatedTogether()
        {
            HotelService service = new HotelService();
            // Rows are inserted straight through DataMapper, so the batch update below has
            // existing codes to change.
            DataMapper.Insert(new THSysConstant { HotelCode = hotel, Code = "C_MS", FirstValue = "1" });
            DataMapper.Insert(new THSysConstant { HotelCode = hotel, Code = "ZKZZ", FirstValue = "06:00" });

            Assert.True(service.BatchUpdateHSysConstant(new List<THSysConstant>
            {
                new THSysConstant { HotelCode = hotel, Code = "C_MS", FirstValue = "2" },
                new THSysConstant { HotelCode = hotel, Code = "ZKZZ", FirstValue = "05:30" }
            }));
            Assert.Equal("2", service.SearchHSysConstant(new THSysConstant { HotelCode = hotel, Code = "C_MS" }).Single().FirstValue);
            Assert.Equal("05:30", service.SearchHSysConstant(new THSysConstant { HotelCode = hotel, Code = "ZKZZ" }).Single().FirstValue);

            // one unknown code: nothing is written
            Assert.False(service.BatchUpdateHSysConstant(new List<THSysConstant>
            {
                new THSysConstant { HotelCode = hotel, Code = "C_MS", FirstValue = "3" },
                new THSysConstant { HotelCode = hotel, Code = "NO_SUCH", FirstValue = "x" }
            }));
            // The "3" from the failed batch is absent, even though C_MS comes before the unknown
            // code in the list.
            Assert.Equal("2", service.SearchHSysConstant(new THSysConstant { HotelCode = hotel, Code = "C_MS" }).Single().FirstValue);
        }
    }
}
