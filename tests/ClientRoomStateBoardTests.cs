using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.DataAccess;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using TRAnomaly = Model.HotelService.TRAnomaly;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The windows the room-status board (016 RoomStateView) opens on an occupied room, each through the
    /// Model.ServiceConnect calls it makes, in its order, against a running server (WPF windows do not load here).
    /// </summary>
    public class ClientRoomStateBoardTests : IDisposable
    {
        private readonly string _tag = "RB" + new Random().Next(100000, 999999);
        private readonly string _hotel;
        private readonly Dictionary<string, object> _like;

        public ClientRoomStateBoardTests()
        {
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(user);
            _hotel = user._hotel_code;
            _like = new Dictionary<string, object> { { "@t", _tag + "%" } };
        }

        public void Dispose()
        {
            DataMapper.Execute("delete from t_u_check_in_log where order_no like @t", _like);
            DataMapper.Execute("delete from t_r_anomaly where roomcode like @t", _like);
            DataMapper.Execute("delete from t_u_order_rela where order_no like @t", _like);
            DataMapper.Execute("delete from t_u_order where order_no like @t", _like);
            DataMapper.Execute("delete from t_u_guest where archives_no like @t", _like);
            DataMapper.Execute("delete from t_r_room where room_code like @t", _like);
            DataMapper.Execute("delete from t_u_team where rela_code like @t", _like);
            DataMapper.Execute("delete from t_u_male_model where code like @t", _like);
        }

        /// <summary>An occupied room: the room, its in-house order (its own relation) and the main guest; returns the order number.</summary>
        private string Stay(string suffix)
        {
            string no = _tag + suffix;
            var args = new Dictionary<string, object> { { "@n", no }, { "@h", _hotel } };
            DataMapper.Execute("insert into t_r_room (room_code, room_no, hotel_code, room_state_code) values (@n, @n, @h, 'OC')", args);
            DataMapper.Execute("insert into t_u_order (order_no, hotelcode, room_code, room_no, name, archives_no, price, standard_type, is_handprice,"
                + " check_in_time, due_check_out_time) values (@n, @h, @n, @n, 'guest', @n, 198, 1, 0, now(), date_add(now(), interval 1 day))", args);
            DataMapper.Execute("insert into t_u_order_rela (order_no, rela_code, hotelcode, in_state, main_mark) values (@n, @n, @h, '3', '1')", args);
            DataMapper.Execute("insert into t_u_guest (archives_no, name, cert_no) values (@n, 'guest', '110101199001011234')", args);
            return no;
        }

        private static TUOrderRela Rela(string orderNo)
        {
            return UserConnect.SearchUOrderRela(new TUOrderRela { _order_no = orderNo }).Single();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AllianceWindowJoinsRoomsAndLetsOneQuit()
        {
            string a = Stay("A"), b = Stay("B"), c = Stay("C");

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveAllianceRoom(a, new[] { b, c }));
            Assert.All(new[] { Rela(a), Rela(b), Rela(c) }, r => Assert.Equal(a, r._rela_code));
            Assert.Equal("1", Rela(b)._group_mark);

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.QuitAlliance(new[] { c }));
            var quit = Rela(c);
            Assert.NotEqual(a, quit._rela_code);
            Assert.Null(quit._group_mark);
            Assert.Equal(a, Rela(b)._rela_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AllianceWindowDismissesTheAlliance()
        {
            string a = Stay("A"), b = Stay("B");
            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.SaveAllianceRoom(a, new[] { b }));

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.DismissAlliance(a));

            var relas = new[] { Rela(a), Rela(b) };
            Assert.All(relas, r => Assert.Null(r._group_mark));
            Assert.NotEqual(relas[0]._rela_code, relas[1]._rela_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderRemarkIsShownAndSaved()
        {
            string a = Stay("A");
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.UpdateUOrder(new TUOrder { _id = order._id, _order_no = order._order_no, _remark = "晚到" }));

            var saved = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            Assert.Equal("晚到", saved._remark);
            Assert.Equal(order._price, saved._price);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamWindowPutsTheRoomIntoATeam()
        {
            string a = Stay("A");
            string team = _tag + "T";
            DataMapper.Execute("insert into t_u_team (rela_code, hotelcode, team_name, state) values (@r, @h, 'tour', '3')", new Dictionary<string, object> { { "@r", team }, { "@h", _hotel } });
            Assert.Contains(UserConnect.SearchUTeam(new TUTeam { _in_state = "3" }), t => t._rela_code == team);

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.JoinTeam(new TUTeam { _rela_code = team }, new[] { a }));

            var rela = Rela(a);
            Assert.Equal(team, rela._rela_code);
            Assert.Equal("2", rela._group_mark);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MalePayWindowChangesTheTeamsPayer()
        {
            string team = _tag + "T", male = _tag + "M";
            var args = new Dictionary<string, object> { { "@r", team }, { "@m", male }, { "@h", _hotel } };
            DataMapper.Execute("insert into t_u_team (rela_code, hotelcode, team_name) values (@r, @h, 'tour')", args);
            DataMapper.Execute("insert into t_u_male_model (code, hotelcode, name) values (@m, @h, 'room only')", args);
            Assert.Single(UserConnect.SearchUTeam(new TUTeam { _rela_code = team }));
            Assert.Contains(UserConnect.SearchUMaleModel(new TUMaleModel()), m => m._code == male);

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.ChangeMalePay(new TUTeam { _rela_code = team, _male_code = male }));

            var saved = UserConnect.SearchUTeam(new TUTeam { _rela_code = team }).Single();
            Assert.Equal(male, saved._male_code);
            Assert.Equal("tour", saved._team_name);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RatesWindowSetsAHandPriceAndLogsIt()
        {
            string a = Stay("A"), b = Stay("B");

            Assert.Equal(global::Common.Constants.SUCCESS, UserConnect.UpdateUOrder(new TUOrder { _order_no = a, _price = 168m, _is_handprice = 1 }));
            long id = RoomConnect.SaveRAnomaly(new TRAnomaly
            {
                _anomalytypecode = "YD-FJ", _roomcode = a, _oldroom = a, _newroom = a, _oldprice = "198", _newprice = "168", _employee = "admin", _createtime = DateTime.Now
            });

            Assert.True(id > 0);
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            Assert.Equal(168m, order._price);
            Assert.Equal(1, order._is_handprice);
            Assert.Equal(198m, UserConnect.SearchUOrder(new TUOrder { _order_no = b }).Single()._price);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CreditCheckInWithoutAPlatformHotelCodeFailsAndClearsTheOrderType()
        {
            string a = Stay("A");
            DataMapper.Execute("update t_u_order set order_type = '6' where order_no = @n", new Dictionary<string, object> { { "@n", a } });
            var order = UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single();
            var guest = UserConnect.SearchUGuest(new TUGuest { _archives_no = order._archives_no }).Single();

            string result = UserConnect.HandleCreditCheckIn(order, new TUReserve(), guest);

            // the installation's hotel has no platform code, so no credit order is made
            Assert.NotEqual(global::Common.Constants.SUCCESS, result.Split(':')[0]);
            Assert.StartsWith("创建信用住订单失败", result);
            Assert.Equal("", UserConnect.SearchUOrder(new TUOrder { _order_no = a }).Single()._order_type ?? "");
        }
    }
}
