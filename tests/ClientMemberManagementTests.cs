using System;
using System.Linq;
using Common;
using Common.Event;
using MemberManagement.ViewModel;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The member part (012): each job's server calls as its view model makes them, and the checks its view
    /// models make before calling.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientMemberManagementTests
    {
        private static string Shown(Action action)
        {
            string shown = null;
            var previous = CustomShowMessage.ShowMessage;
            CustomShowMessage.ShowMessage = (s, e) => shown = e.Message;
            try
            {
                action();
            }
            finally
            {
                CustomShowMessage.ShowMessage = previous;
            }
            return shown;
        }

        /// <summary>AddAndEidtMemberVm: a new member with its guest record; found again by card number.</summary>
        private static TUMember Register(THUser user, string password)
        {
            string card = "T" + DateTime.Now.ToString("HHmmssfff") + new Random().Next(10, 99);
            var member = new TUMember { _card_no = card, _name = "王五", _tel = "13900000000", _password = password, _hotel_code = user._hotel_code, _member_state = 1 };
            long id = UserConnect.SaveUMemberAndUGuest(member, new TUGuest { _name = "王五", _mobile = "13900000000", _cert_type = "01", _cert_no = "1101011990" + card.Substring(card.Length - 8) });
            Assert.True(id > -1);
            var found = Assert.Single(UserConnect.SearchUMember(new TUMember { _card_no = card }));
            Assert.Equal(id, found._id);
            return found;
        }

        [Fact]
        public void BlankNewPasswordIsRefusedBeforeSaving()
        {
            var vm = new ChangPasswrodViewModel();
            bool saved = true;

            Assert.Equal(Constants.NEWPWD, Shown(() => saved = vm.UpdateChangedCard("123456", " ", " ", false)));
            Assert.False(saved);
        }

        [Fact]
        public void BlankNewCardNumberIsRefusedBeforeSaving()
        {
            var vm = new ChangCardViewModel { NewCardNo = "" };
            bool saved = true;

            Assert.Equal(Constants.CARDNONOTNULL, Shown(() => saved = vm.UpdateChangedCard()));
            Assert.False(saved);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MemberIsRegisteredAndListed()
        {
            var user = SignIn();
            var member = Register(user, "123456");

            // MainMemberViewModel: the member list by card number, with the guest joined.
            var page = UserConnect.QueryUMemberList(new TUMember { _card_no = member._card_no }, new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 10 });
            Assert.Contains(page.List, m => m.TuMember._card_no == member._card_no);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PasswordIsChangedWithTheOldOne()
        {
            var user = SignIn();
            var member = Register(user, "123456");

            Assert.Equal(Constants.SUCCESS, UserConnect.UpdatePwd(member, "123456", "654321", "654321", false));
            // A wrong old password is refused by a fault, whose message ChangPasswrodViewModel shows.
            Assert.Equal("修改密码失败", Assert.ThrowsAny<Exception>(() => UserConnect.UpdatePwd(member, "000000", "111111", "111111", false)).Message);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CardNumberIsChanged()
        {
            var user = SignIn();
            var member = Register(user, "123456");
            string newCard = member._card_no + "N";

            Assert.Equal(Constants.SUCCESS, UserConnect.UpdateChangedCard(member, newCard, "换卡"));
            Assert.Single(UserConnect.SearchUMember(new TUMember { _card_no = newCard }));
            Assert.Empty(UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PointsAreAddedAndSubtracted()
        {
            var user = SignIn();
            var member = Register(user, "123456");
            int before = member._remain_point ?? 0;

            Assert.True(UserConnect.SaveAddOrMinusPoints(member, 100, true));
            Assert.Equal(before + 100, UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._remain_point);

            member = UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single();
            Assert.True(UserConnect.SaveAddOrMinusPoints(member, 30, false));
            Assert.Equal(before + 70, UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._remain_point);
        }

        /// <summary>MainMember row buttons → MainMemberViewModel.UpdateMemberStatus with the member's new state.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberIsReportedLostAndRestored()
        {
            var user = SignIn();
            var member = Register(user, "123456");

            member._member_state = 2;
            Assert.True(UserConnect.UpdateUMember(member));
            Assert.Equal(2, UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._member_state);

            member._member_state = 1;
            Assert.True(UserConnect.UpdateUMember(member));
            Assert.Equal(1, UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._member_state);
        }

        /// <summary>AddAndEditPointExchangeActivityVm saves a rule with its activity; MemberPointExchangeRuleVm lists it.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointExchangeRuleIsSavedAndListedWithItsActivity()
        {
            var user = SignIn();
            string gift = "兑换礼品" + new Random().Next(1000, 9999);
            string name = "积分兑换" + new Random().Next(1000, 9999);
            var activity = new TMActivities { _activities_name = name, _hotel_code = user._hotel_code, _activity_type = 2 };
            var rule = new Model.MemberService.TMPointExchangeRule { _need_point = 50, _voucher_money = 0, _giftvoucher = gift, _exchange_type = Constants.DHLX0 };

            Assert.Equal(Constants.SUCCESS, MemberConnect.SavePointExchangeRuleActivivies(rule, activity));

            var listed = MemberConnect.QueryTmPointExchangeRule(new TMActivities { _hotel_code = user._hotel_code, _activity_type = 2 });
            var saved = Assert.Single(listed, m => m.TMPointExchangeRule._giftvoucher == gift);
            Assert.Equal(50, saved.TMPointExchangeRule._need_point);
            Assert.Equal(name, saved.TMActivities._activities_name);
        }

        /// <summary>IntegrexChangeViewModel offers the gift rules of the card type's point-exchange activities in force.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointExchangeDialogOffersTheGiftRulesInForce()
        {
            var user = SignIn();
            long cardType = new Random().Next(100000, 999999);
            string gift = "兑换礼品" + cardType;
            var activity = new TMActivities { _activities_name = "积分兑换" + cardType, _hotel_code = user._hotel_code, _activity_type = Constants.HDLX3, _card_typeid = cardType };
            var rule = new Model.MemberService.TMPointExchangeRule { _need_point = 20, _voucher_money = 0, _giftvoucher = gift, _exchange_type = Constants.DHLX0 };
            Assert.Equal(Constants.SUCCESS, MemberConnect.SavePointExchangeRuleActivivies(rule, activity));

            var vm = new IntegrexChangeViewModel(new Model.UserModels.MemberAndGuest { TuMemberType = new TUMemberType { _id = cardType } });
            Assert.Equal(20, Assert.Single(vm.MemberPointExchangeModelList, m => m.TMPointExchangeRule._giftvoucher == gift).TMPointExchangeRule._need_point);
        }
    }
}
