/*
 * Exercises the client's service layer against a running server. It covers signing in, reading the
 * settlement items of the signed-in hotel, turning away a wrong password, and refusing a call that
 * carries an unknown session header. It also opens and cancels a re-settlement on order rows the
 * test inserts and deletes itself. Setting reads the operator's login and password from
 * environment variables and falls back to a default, so the same tests can run as another
 * operator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Model.HotelService;
using MELREVIO.Server.DataAccess;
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
        /// <summary>
        /// Returns the environment variable, or fallback when the variable is unset or empty.
        /// </summary>
        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SignedInClientReadsSettlementItems()
        {
            // Random.Next excludes its upper bound, so the id runs from 100000 to 999998, which
            // makes two runs unlikely to share a session.
            var sessionId = new Random().Next(100000, 999999).ToString();
            var user = UserConnect.VerifySuccess(sessionId, Setting("MELREVIO_LOGIN", "admin"), Setting("MELREVIO_PASSWORD", "admin"));

            Assert.NotNull(user);
            // The user returned must be the one signed in, and it must carry a hotel, which scopes
            // the search that follows.
            Assert.Equal(Setting("MELREVIO_LOGIN", "admin"), user._user_id);
            Assert.False(string.IsNullOrEmpty(user._hotel_code));

            var items = HotelConnect.SearchHSettlement(new THSettlement { _hotel_code = user._hotel_code });

            Assert.NotEmpty(items);
            // Every item must belong to the signed-in hotel and carry both a code and a name.
            Assert.All(items, item =>
            {
                Assert.Equal(user._hotel_code, item._hotel_code);
                Assert.False(string.IsNullOrEmpty(item._code));
                Assert.False(string.IsNullOrEmpty(item._name));
            });
            // Comparing the count of distinct codes with the list count shows that no code comes
            // back twice.
            Assert.Equal(items.Count, items.Select(i => i._code).Distinct().Count());
        }

        [Fact]
        [Trait("Category", "Server")]
        public void WrongPasswordSignsNobodyIn()
        {
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), Setting("MELREVIO_LOGIN", "admin"), "not-the-password");

            // A wrong password gives null rather than a user.
            Assert.Null(user);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UnknownSessionIsRefused()
        {
            // Builds a raw channel with the binding and address that ServiceInvoker makes, so the
            // session header can be set by hand.
            var factory = new ChannelFactory<IHotelService>(ServiceInvoker.CreateBinding(), ServiceInvoker.CreateAddress("HotelService", "IHotelService"));
            var channel = factory.CreateChannel();
            try
            {
                // without a session header the call passes (as the login does); with an unknown one it is refused
                Assert.NotEmpty(channel.SearchHSettlement(new THSettlement { _hotel_code = "H0001" }));
                // OperationContextScope makes the channel's context current, so the header added
                // below goes out only with calls made inside this block.
                using (new OperationContextScope((IContextChannel)channel))
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(
                        MessageHeader.CreateHeader(ServiceInvoker.SessionHeaderName, ServiceInvoker.SessionHeaderNamespace, "no-such-session-" + Guid.NewGuid().ToString("N")));

                    // A session id made unique by a GUID matches no signed-in session, and the
                    // server answers with a fault.
                    Assert.ThrowsAny<FaultException>(() => channel.SearchHSettlement(new THSettlement { _hotel_code = "H0001" }));
                }
            }
            finally
            {
                ((ICommunicationObject)channel).Abort();
                // Abort is used rather than Close, because closing a faulted channel throws and
                // the finally block must not throw.
                factory.Abort();
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SignedInClientOpensAndCancelsAReSettlement()
        {
            // A TW prefix and ten hex digits of a GUID give an order number that is unlikely to
            // match any existing row.
            string orderNo = "TW" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var args = new Dictionary<string, object> { { "@o", orderNo } };
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), Setting("MELREVIO_LOGIN", "admin"), Setting("MELREVIO_PASSWORD", "admin"));
            // Inserts an order relation whose rela_code equals its own order number, with in_state
            // 6 and invoic_state 3, followed by its history row for the user's hotel.
            DataMapper.Execute("insert into t_u_order_rela (order_no, rela_code, hotelcode, in_state, invoic_state) values (@o, @o, @h, '6', '3')",
                new Dictionary<string, object> { { "@o", orderNo }, { "@h", user._hotel_code } });
            DataMapper.Execute("insert into t_u_history_order (checkinno, hotelcode, name) values (@o, @h, 'wcf guest')",
                new Dictionary<string, object> { { "@o", orderNo }, { "@h", user._hotel_code } });
            try
            {
                // as the re-settlement window does: the order's relation, then a new re-settlement for it
                var old = UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _order_no = orderNo }).Single();
                // SaveFCheckOutUOrderRela creates a new relation that points back to the old order
                // through _related_order_no.
                var reversal = UserConnect.SaveFCheckOutUOrderRela(old);

                Assert.Equal(orderNo, reversal._related_order_no);
                // The new relation is the single one linked to the old order with in_state 6 and
                // invoic_state 1.
                Assert.Equal(reversal._order_no, UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = orderNo, _in_state = "6", _invoic_state = "1" }).Single()._order_no);
                // the signed-in user's hotel scopes the search
                Assert.Equal("wcf guest", UserConnect.SearchUHistoryOrder(new Model.UserModels.TUHistoryOrder { _checkinno = reversal._order_no }).Single()._name);

                // Cancelling the re-settlement removes the new relation.
                UserConnect.CancelCheckOut(reversal._order_no);
                // After the cancel no relation points at the old order, while the old relation
                // itself is still there.
                Assert.Empty(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = orderNo }));
                Assert.Single(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _order_no = orderNo }));
            }
            finally
            {
                // History rows are deleted first, because they are found through the relations
                // that the next statement deletes.
                DataMapper.Execute("delete from t_u_history_order where checkinno in (select order_no from t_u_order_rela where rela_code = @o)", args);
                DataMapper.Execute("delete from t_u_order_rela where rela_code = @o", args);
            }
        }
    }
}
