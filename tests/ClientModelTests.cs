using System;
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The client's service layer against a running server (address from the client setting ServerAddress,
    /// default http://127.0.0.1:8090/; operator from MELREVIO_LOGIN / MELREVIO_PASSWORD, default admin / admin).
    /// </summary>
    public class ClientModelTests
    {
        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SignedInClientReadsSettlementItems()
        {
            var sessionId = new Random().Next(100000, 999999).ToString();
            var user = UserConnect.VerifySuccess(sessionId, Setting("MELREVIO_LOGIN", "admin"), Setting("MELREVIO_PASSWORD", "admin"));

            Assert.NotNull(user);
            Assert.Equal(Setting("MELREVIO_LOGIN", "admin"), user._user_id);
            Assert.False(string.IsNullOrEmpty(user._hotel_code));

            var items = HotelConnect.SearchHSettlement(new THSettlement { _hotel_code = user._hotel_code });

            Assert.NotEmpty(items);
            Assert.All(items, item =>
            {
                Assert.Equal(user._hotel_code, item._hotel_code);
                Assert.False(string.IsNullOrEmpty(item._code));
                Assert.False(string.IsNullOrEmpty(item._name));
            });
            Assert.Equal(items.Count, items.Select(i => i._code).Distinct().Count());
        }

        [Fact]
        [Trait("Category", "Server")]
        public void WrongPasswordSignsNobodyIn()
        {
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), Setting("MELREVIO_LOGIN", "admin"), "not-the-password");

            Assert.Null(user);
        }
    }
}
