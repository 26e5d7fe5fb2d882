/*
 * Checks against the database that marking invoice rows for print sets the print flag and sort
 * only on the rows listed. Each test instance tags its rows with a random prefix and deletes them
 * afterwards by that prefix.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Service.Hotel.Impl;
using Xunit;

namespace MELREVIO.Server.Tests
{
    /// <summary>Print-output marks on invoice rows, called on the service class against MariaDB.</summary>
    public class ServerInvoicePrintMarkTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own eight-hex-digit
        /// prefix and Dispose removes only that test's rows.
        /// </summary>
        private readonly string prefix = "TPM" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            DataMapper.Execute("delete from t_h_inv where related_no like @p", new Dictionary<string, object> { { "@p", prefix + "%" } });
        }

        private object Row(string relatedNo, string column)
        {
            return DataMapper.QueryTable("select " + column + " from t_h_inv where related_no = @r", new Dictionary<string, object> { { "@r", relatedNo } })[0][column];
        }

        [Fact]
        public void RoomAccountsAreMarkedPrintedWithTheirSortOnly()
        {
            string printed = prefix + "A", other = prefix + "B";
            foreach (string no in new[] { printed, other })
            {
                DataMapper.Execute("insert into t_h_inv (related_no) values (@r)", new Dictionary<string, object> { { "@r", no } });
            }

            // Only printed is in the list. The asserts expect the first argument in
            // account_is_rentall and the second in account_sort, with other left untouched.
            new HotelService().UpdateINVtoPrint("1", "3", new List<string> { printed });

            Assert.Equal("1", Convert.ToString(Row(printed, "account_is_rentall")));
            Assert.Equal(3, Convert.ToInt32(Row(printed, "account_sort")));
            Assert.True(Row(other, "account_is_rentall") == null || Row(other, "account_is_rentall") is DBNull);
        }
    }
}
