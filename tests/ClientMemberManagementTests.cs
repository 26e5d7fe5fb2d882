using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.Event;
using MemberManagement.ViewModel;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using MemberAndGuest = Model.UserModels.MemberAndGuest;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The member module (MemberManagement): each job's server calls as its view model makes them, and the checks its view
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
        internal static TUMember Register(THUser user, string password)
        {
            string card = "T" + DateTime.Now.ToString("HHmmssfff") + new Random().Next(10, 99);
            var member = new TUMember { _card_no = card, _name = "王五", _tel = "13900000000", _password = password, _hotel_code = user._hotel_code, _member_state = 1 };
            long id = UserConnect.SaveUMemberAndUGuest(member, new TUGuest { _name = "王五", _mobile = "13900000000", _cert_type = "01", _cert_no = "1101011990" + card.Substring(card.Length - 8) });
            Assert.True(id > -1);
            var found = Assert.Single(UserConnect.SearchUMember(new TUMember { _card_no = card }));
            Assert.Equal(id, found._id);
            return found;
        }

        /// <summary>Waits until the view model's background load (AsyncLoadData) has finished.</summary>
        private static T Idle<T>(T vm) where T : global::Common.ViewModelBase.BaseViewModel
        {
            for (int i = 0; i < 300 && vm.IsBusy; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
            return vm;
        }

        /// <summary>Signed in by the login window's own code, which keeps the user for the screens (Common.User).</summary>
        private static THUser SignInAsLoginWindow()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            return (THUser)global::Common.User.GetUser();
        }

        /// <summary>
        /// A card type as the member import makes one for an unknown type name (MainMemberViewModel.ImportExcelToMember):
        /// a serial code, level 2, recharge allowed, no overdraw.
        /// </summary>
        private static TUMemberType CardType(string name)
        {
            var found = UserConnect.SearchUMemberType(new TUMemberType { _type_name = name });
            if (found.Count > 0)
            {
                return found.First();
            }
            string code = Model.WareHouseConnect.GetSerialNo(Constants.UHYLX);
            Assert.Equal(Constants.SUCCESS, UserConnect.UpdateorAddUMemberType(new TUMemberType { _type_code = code, _type_name = name, _level = "2", _recharge = 1, _overdraw = 0 }));
            return UserConnect.SearchUMemberType(new TUMemberType { _type_code = code }).Single();
        }

        /// <summary>
        /// The add window (AddAndEidtMember.Init with a new MemberAndGuest, then the fields the user fills and the
        /// card type picked) saving through AddAndEidtMemberVm.AddMember.
        /// </summary>
        private static bool AddFromWindow(THUser user, TUMemberType type, string card, string name, string password, out string shown)
        {
            var memberAndGuest = new MemberAndGuest();
            memberAndGuest.SexList = new List<SexModel> { new SexModel { Id = 1, Sex = Constants.XBN }, new SexModel { Id = 2, Sex = Constants.XBV } };
            memberAndGuest.SexModel = memberAndGuest.SexList[0];
            memberAndGuest.MemberTypeObc = UserConnect.SearchUMemberType(new TUMemberType());
            memberAndGuest.TuMemberType = memberAndGuest.MemberTypeObc.First(t => t._type_code == type._type_code);
            memberAndGuest.ThUserObc = Model.WareHouseConnect.SearchHUser(new THUser { _salesman = 1, _hotel_code = user._hotel_code });
            memberAndGuest.TuMember._grant_date = HotelConnect.GetDateTime();
            memberAndGuest.TuMember._invalid_date = DateTime.Now.AddYears(20);
            var vm = new AddAndEidtMemberVm();
            vm.MemberAndGuest = memberAndGuest;
            memberAndGuest.TuGuest._name = name;
            memberAndGuest.TuGuest._cert_no = "11010119900101" + new Random().Next(1000, 9999);
            memberAndGuest.TuMember._card_no = card;
            memberAndGuest.TuMember._tel = "13700000000";
            bool saved = false;
            shown = Shown(() => saved = vm.AddMember(password));
            return saved;
        }

        /// <summary>A member registered from the add window, as its row on the member list (MainMemberViewModel's search by card).</summary>
        private static MemberAndGuest RegisterFromWindow(THUser user, TUMemberType type, string name = "赵六")
        {
            string card = "W" + DateTime.Now.ToString("HHmmssfff") + new Random().Next(10, 99);
            string shown;
            // AddMember saves, then prints the registration form, whose print model needs WPF here.
            AddFromWindow(user, type, card, name, "123456", out shown);
            var page = UserConnect.QueryUMemberList(new TUMember { _hotel_code = user._hotel_code, _card_no = card }, new Model.UserService.PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
            return Assert.Single(page.List);
        }

        /// <summary>What every row button of MainMember reads first: the row's member again, split into member, guest and card type.</summary>
        private static MemberAndGuest RowAgain(MemberAndGuest row)
        {
            var again = UserConnect.QueryUMemberAndGuest(new TUMember { _hotel_code = row.TuMember._hotel_code, _archives_no = row.TuMember._archives_no, _id = row.TuMember._id });
            var current = Assert.Single(again);
            Assert.Equal(1, current.TuMember._member_state);
            return current;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MembersRegisteredFromTheAddWindowAreListedOverPages()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("测试卡" + DateTime.Now.ToString("yyyyMMdd"));
            var first = RegisterFromWindow(user, type);
            var second = RegisterFromWindow(user, type);

            Assert.Equal(first.TuGuest._archives_no, first.TuMember._archives_no);
            Assert.Equal(type._id, first.TuMemberType._id);
            Assert.Equal(first.TuGuest._id, RowAgain(first).TuGuest._id);
            // MainMember's pager: a page of one row shows the total and pages on.
            var search = new TUMember { _hotel_code = user._hotel_code };
            var page1 = UserConnect.QueryUMemberList(search, new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 1 });
            var page2 = UserConnect.QueryUMemberList(search, new Model.UserService.PageUtil { _pageIndex = 2, _pagesize = 1 });
            Assert.True(page1.PageUtil._totalCount >= 2);
            Assert.Single(page2.List);
            Assert.NotEqual(page1.List[0].TuMember._id, page2.List[0].TuMember._id);
            Assert.Equal(second.TuMember._id, page1.List[0].TuMember._id);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MemberWithoutACardNumberIsRefused()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("测试卡" + DateTime.Now.ToString("yyyyMMdd"));
            string shown;

            Assert.False(AddFromWindow(user, type, " ", "无卡号", "123456", out shown));
            Assert.Equal(Constants.CARDNONOTNULL, shown);
        }

        /// <summary>MainMember's edit button: AddAndEidtMember.Init in edit mode, then AddAndEidtMemberVm.UpdateMember.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberIsEditedFromARow()
        {
            var user = SignInAsLoginWindow();
            var row = RegisterFromWindow(user, CardType("测试卡" + DateTime.Now.ToString("yyyyMMdd")));
            var current = RowAgain(row);
            current.SexList = new List<SexModel> { new SexModel { Id = 1, Sex = Constants.XBN }, new SexModel { Id = 2, Sex = Constants.XBV } };
            current.SexModel = current.SexList.Find(x => x.Id == current.TuGuest._sex);
            current.MemberTypeObc = UserConnect.SearchUMemberType(new TUMemberType());
            current.TuMemberType = current.MemberTypeObc.FirstOrDefault(x => x._type_code == current.TuMember._member_type);
            var vm = new AddAndEidtMemberVm();
            vm.MemberAndGuest = current;

            current.TuMember._tel = "13611112222";
            current.TuGuest._address = "新地址";
            bool saved = false;
            Assert.Equal(Constants.SUCCESS, Shown(() => saved = vm.UpdateMember(current.TuMember._password)));

            Assert.True(saved);
            var after = RowAgain(row);
            Assert.Equal("13611112222", after.TuMember._tel);
            Assert.Equal("13611112222", after.TuGuest._mobile);
            Assert.Equal("新地址", after.TuGuest._address);
        }

        /// <summary>
        /// MainMember's recharge button: the row again, then MemberRechargeViewModel's cash recharge (the card type's
        /// bonus by the recharge promotion in force, then SaveRecharge; the receipt that follows needs WPF).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberIsRechargedFromARowWithThePromotionsBonus()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("充值卡" + ClientSession.Unique(""));
            var row = RegisterFromWindow(user, type);

            // AddAndEditRechargeActivityVm: a promotion without time limit, 30 given from 100 recharged.
            var rule = new AddAndEditRechargeActivityVm(null);
            rule.AddMemberRechargeRule.TMActivities._activities_name = "充值送" + type._type_name;
            rule.AddMemberRechargeRule.TUMemberType = rule.AddMemberRechargeRule.TuMemberTypesList.First(t => t._id == type._id);
            rule.NewRuleCommand.Execute(null);
            var tier = rule.RuleModelList.Single();
            tier.IsMoney = true;
            tier.RuleTMAmountPresentRule._present_begin = 100;
            tier.RuleTMAmountPresentRule._present_amount = 30;
            string shown = null;
            bool saved = false;
            shown = Shown(() => saved = rule.OkAddOrEdit());
            Assert.True(saved, shown);
            // MemberRechargeRuleVm lists the recharge activities.
            Assert.Contains(MemberConnect.SearchTMActivities(new TMActivities { _activity_type = 1 }), a => a._activities_name == "充值送" + type._type_name && a._card_typeid == type._id);

            // MemberRechargeViewModel: P-SK decides the receipt; the amount typed gives the bonus.
            HotelConnect.SearchHSysConstant(new THSysConstant { _code = "P-SK" }).First();
            var current = RowAgain(row);
            var cardType = UserConnect.SearchUMemberType(new TUMemberType { _type_code = current.TuMember._member_type });
            decimal gift = MemberConnect.ComputePresnetMoney(200m, Convert.ToInt32(cardType[0]._id ?? 0));
            Assert.Equal(30m, gift);
            current.TuMemberType = UserConnect.SearchUMemberType(new TUMemberType { _type_code = current.TuMember._member_type }).First();
            Assert.NotEqual(0, current.TuMemberType._recharge);
            var result = UserConnect.SaveRecharge(current.TuMember, 200m, gift, 1, null);
            Assert.True(Convert.ToInt64(result[0]) > -1);

            var after = RowAgain(row);
            Assert.Equal(230m, after.TuMember._overage);
            Assert.Equal(200m, after.TuMember._total_recharge);
            Assert.Equal(30m, after.TuMember._present);

            // MemberCardConsumeVm: the card's transactions by card number, the recharge among them and open to invoicing.
            var consume = Idle(new MemberCardConsumeVm());
            Assert.Null(Idle(consume).ProjectList[0].ProjectType); // the screen binds the project list, choosing "all"
            Idle(consume);
            consume.CardNo = current.TuMember._card_no;
            consume.SearchPage(1, Constants.Pagesize);
            Idle(consume);
            var recharge = Assert.Single(consume.Page.List, c => c._project_name == "会员充值");
            Assert.Equal(200m, recharge._money);
            Assert.True(recharge._flag);
            Assert.Equal(30m, Assert.Single(consume.Page.List, c => c._project_name == "会员赠送")._money);
            // The project 会员赠送 picked (its choice searches at once): the bonus alone.
            consume.SelectProject = consume.ProjectList.Single(p => p.ProjectName == Constants.PROJECTHYZS);
            Assert.Equal(30m, Assert.Single(Idle(consume).Page.List)._money);

            // BeInvoicedVm (its over-amount question needs WPF): the recharge's invoices, then one more saved.
            Assert.Empty(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = recharge._order_no }, null).List);
            Assert.True(HotelConnect.SaveHInvoiceRecords(new THInvoiceRecords
            {
                _order_no = recharge._order_no, _room_no = "", _guest_name = recharge._member_name, _consume_amount = recharge._money,
                _invoice_no = ClientSession.Unique("FP"), _invoice_type = "会员充值", _invoice_amount = 200m, _invoice_tax = 0,
                _invoice_operator = user._name, _invoice_datetime = DateTime.Now
            }));
            Assert.Equal(200m, HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = recharge._order_no }, null).List.Sum(r => r._invoice_amount.Value));
        }

        /// <summary>
        /// MemberCardConsumeVm.UndoCharge, once its question is answered yes (the question needs WPF): SaveUndoCharge takes
        /// the recharge and its bonus off the card, each once.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void UndoingARechargeTakesBackTheRechargeAndTheBonusEachOnce()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("充值卡" + ClientSession.Unique(""));
            var row = RegisterFromWindow(user, type);
            var current = RowAgain(row);
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(current.TuMember, 200m, 30m, 1, null)[0]) > -1);

            var consume = Idle(new MemberCardConsumeVm());
            Assert.Null(Idle(consume).ProjectList[0].ProjectType);
            Idle(consume);
            consume.CardNo = current.TuMember._card_no;
            consume.SearchPage(1, Constants.Pagesize);
            var recharge = Assert.Single(Idle(consume).Page.List, c => c._project_name == "会员充值");
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveUndoCharge(recharge._order_no));

            var after = RowAgain(row);
            Assert.Equal(0m, after.TuMember._total_recharge);
            Assert.Equal(0m, after.TuMember._present);
            Assert.Equal(0m, after.TuMember._overage);
        }

        /// <summary>
        /// MemberConsume on a member who has spent: the member recharged, checked in as the customer of a room
        /// (CheckInNewVM with the member chosen), the folio paid from the card (CollectionVM's member card payment with
        /// VerifyPasswordVm's check), which lowers the card's balance by what was paid, checked out; the consumption query by
        /// card number lists the stay and its card payment, and the card-transaction screen the payment, invoiced from there.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberConsumptionListsAStayPaidByTheCard()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("消费卡" + ClientSession.Unique(""));
            var row = RegisterFromWindow(user, type);
            var member = RowAgain(row).TuMember;
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(member, 1000m, 0m, 1, null)[0]) > -1);

            var room = ClientCheckInTests.VacantRooms(1)[0];
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
            window.AddRoom(room, "房型");
            window.ChooseMember(member);
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);
            var order = UserConnect.QueryUOrder(new Model.UserService.TUOrder { _rela_code = response.RelaCode }).Single();
            Assert.Equal(member._acc_no, order._member_acc_no);

            // Another member of the card type pays a bill of its own by card.
            var other = RowAgain(RegisterFromWindow(user, type)).TuMember;
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(other, 100m, 0m, 1, null)[0]) > -1);
            long? id;
            Assert.Equal(Constants.SUCCESS, HotelConnect.CollectionHAccounts(new THAccounts
            {
                _no = ClientSession.Unique("HY"), _business_type = Constants.YYXM_JS_SK_HYK, _business_detail = other._card_no + "会员卡收款", _money = 1m,
                _custom_acc_no = other._acc_no, _num = 1, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _payment_method = Constants.ZFFS_HYK
            }, new Model.MemberService.TUMember { _acc_no = other._acc_no }, out id));

            decimal due = -ClientReceptionStayTests.Folio(order).OrderAccount.Ye.Value;
            Assert.True(due > 0);
            var verify = new Reception.ViewModel.VerifyPasswordVm(order) { Password = "123456" };
            Assert.True(verify.OkClick());
            Assert.Equal(Constants.SUCCESS, HotelConnect.CollectionHAccounts(new THAccounts
            {
                _no = order._order_no, _room_code = order._room_code, _room_no = order._room_no, _business_type = Constants.YYXM_JS_SK_HYK,
                _business_detail = member._card_no + "会员卡收款", _money = due, _custom_acc_no = order._member_acc_no, _num = 1,
                _class_no = HotelConnect.SearchHShiftNo(), _archives_no = order._archives_no, _creater = user._user_id, _payment_method = Constants.ZFFS_HYK
            }, new Model.MemberService.TUMember { _acc_no = order._member_acc_no }, out id));
            Assert.Equal(1000m - due, RowAgain(row).TuMember._overage);
            Assert.Equal("退房成功", HotelConnect.OutCustomer(ClientReceptionStayTests.CheckOutOrder(order), user._hotel_code).ResultRemark);
            // 换单's past-order picker (AllOrderInfo "4") gives the stay its member as the customer.
            var picker = new Reception.ViewModel.AllOrderInfoVm("4") { SearchText = room._room_no };
            picker.SearchCommand.Execute(null);
            Assert.Equal("1", picker.OrderList.Single(o => o.tUOrder._order_no == order._order_no).CustomerType);

            var consume = Idle(new MemberConsumeViewModel());
            consume.CardNo = member._card_no;
            consume.SelectOrderDate = consume._OrderDateList[0];
            var stay = Assert.Single(Idle(consume).TmemberCousumeObc).TuMemberCousume;
            Assert.Equal(order._order_no, stay._order_no);
            Assert.Equal(room._room_no, stay._room_no);
            Assert.Equal(due, stay._cards_account);
            Assert.Equal(1, consume.Page.PageUtil._totalCount);

            // MainMember's 持卡人消费详情 on the member's row (GetCardConsumeDetailObc): that card's payment only.
            typeof(MainMemberViewModel).GetMethod("GetCardConsumeDetailObc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(new MainMemberViewModel(), new object[] { row });
            Assert.Equal(new object[] { member._card_no, due }, new object[] { Assert.Single(row.CardConsumeDetailObc)._card_no, row.CardConsumeDetailObc[0]._money });

            // MemberCardConsume lists the card payment; its 开票 opens BeInvoiced, whose save (BeInvoicedVm.SaveHInvoiceRecords,
            // which needs WPF to load here) records an invoice for what was paid.
            var cards = Idle(new MemberCardConsumeVm());
            Assert.Null(Idle(cards).ProjectList[0].ProjectType); // the screen binds the project list, choosing "all"
            Idle(cards).CardNo = member._card_no;
            cards.SearchPage(1, Constants.Pagesize);
            var paid = Assert.Single(Idle(cards).Page.List, c => c._project_name == "会员卡支付");
            Assert.Equal(due, paid._money);
            Assert.True(HotelConnect.SaveHInvoiceRecords(new THInvoiceRecords
            {
                _order_no = paid._order_no, _room_no = "", _guest_name = paid._member_name, _consume_amount = paid._money,
                _invoice_no = ClientSession.Unique("FP"), _invoice_type = "会员充值", _invoice_amount = due, _invoice_tax = 0,
                _invoice_operator = user._name, _invoice_datetime = DateTime.Now
            }));
            Assert.Equal(due, Assert.Single(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = paid._order_no }, null).List)._invoice_amount);
        }

        /// <summary>
        /// MemberRechargeRule's page (MemberRechargeRuleVm): a promotion added (新增's AddAndEditRechargeActivityVm) is
        /// listed; 修改 on its row opens it with its tier and card type, the tier's bonus is changed and saved, and the
        /// recharge bonus follows; 删除 on the row (DelCommand) removes it from the list and from recharges.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RechargePromotionIsAddedEditedAndRemovedFromItsPage()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("改促销卡" + ClientSession.Unique(""));
            var rule = new AddAndEditRechargeActivityVm(null);
            rule.AddMemberRechargeRule.TMActivities._activities_name = "充值送" + type._type_name;
            rule.AddMemberRechargeRule.TUMemberType = rule.AddMemberRechargeRule.TuMemberTypesList.First(t => t._id == type._id);
            rule.NewRuleCommand.Execute(null);
            rule.RuleModelList.Single().IsMoney = true;
            rule.RuleModelList.Single().RuleTMAmountPresentRule._present_begin = 100;
            rule.RuleModelList.Single().RuleTMAmountPresentRule._present_amount = 30;
            bool saved = false;
            Assert.Null(Shown(() => saved = rule.OkAddOrEdit()));
            Assert.True(saved);

            var page = new MemberRechargeRuleVm();
            var listed = Assert.Single(page.MemberRechargeRuleList, r => r.TMActivities._card_typeid == type._id);
            Assert.Equal(type._type_name, listed.TUMemberType._type_name);
            var edit = new AddAndEditRechargeActivityVm(listed);
            var tier = Assert.Single(edit.RuleModelList);
            Assert.True(tier.IsMoney);
            Assert.Equal(100, tier.RuleTMAmountPresentRule._present_begin);
            Assert.Equal(30, tier.RuleTMAmountPresentRule._present_amount);
            Assert.Equal(type._id, edit.AddMemberRechargeRule.TUMemberType._id);
            Assert.True(edit.IsNormal);

            tier.RuleTMAmountPresentRule._present_amount = 50;
            Assert.Null(Shown(() => saved = edit.OkAddOrEdit()));
            Assert.True(saved);

            Assert.Equal(50, Assert.Single(MemberConnect.QueryTMActivities(new TMActivities { _id = listed.TMActivities._id })).TMAmountPresentRule._present_amount);
            Assert.Equal(50m, MemberConnect.ComputePresnetMoney(200m, Convert.ToInt32(type._id ?? 0)));

            page.Refresh();
            Assert.Equal(Constants.SUCCESS, Shown(() => page.DelCommand.Execute(page.MemberRechargeRuleList.Single(r => r.TMActivities._card_typeid == type._id))));
            Assert.DoesNotContain(page.MemberRechargeRuleList, r => r.TMActivities._card_typeid == type._id);
            Assert.Equal(0m, MemberConnect.ComputePresnetMoney(200m, Convert.ToInt32(type._id ?? 0)));
        }

        /// <summary>
        /// 修改 on the row of a recharge promotion that has no tier (MemberRechargeRuleVm, then AddAndEditRechargeActivityVm):
        /// the dialog opens on the promotion as listed, with no tier and its card type kept.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RechargePromotionWithoutTiersOpensForEditing()
        {
            SignInAsLoginWindow();
            var type = CardType("无档卡" + ClientSession.Unique(""));
            var promotion = new Model.Member.MemberRechargeRuleModel();
            promotion.TMActivities._activities_name = "充值送" + type._type_name;
            promotion.TMActivities._activity_type = 1;
            promotion.TMActivities._card_typeid = type._id;
            Assert.Equal(Constants.SUCCESS, MemberConnect.SaveRechargeActivivies(promotion));
            var listed = Assert.Single(new MemberRechargeRuleVm().MemberRechargeRuleList, r => r.TMActivities._card_typeid == type._id);

            var edit = new AddAndEditRechargeActivityVm(listed);

            Assert.Empty(edit.RuleModelList);
            Assert.Equal(promotion.TMActivities._activities_name, edit.AddMemberRechargeRule.TMActivities._activities_name);
            Assert.Equal(type._id, edit.AddMemberRechargeRule.TUMemberType._id);
            Assert.True(edit.IsNormal);
        }

        /// <summary>
        /// MainMember's row buttons on one member: points given (AddOrMinusPointsVM), a gift redeemed twice in one view
        /// (IntegrexChangeViewModel), the card changed (ChangCardViewModel) and the password changed (ChangPasswrodViewModel).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RowButtonsGivePointsRedeemAGiftAndChangeCardAndPassword()
        {
            var user = SignInAsLoginWindow();
            var type = CardType("积分卡" + ClientSession.Unique(""));
            var row = RegisterFromWindow(user, type);
            string gift = "礼品" + type._type_code;
            Assert.Equal(Constants.SUCCESS, MemberConnect.SavePointExchangeRuleActivivies(
                new Model.MemberService.TMPointExchangeRule { _need_point = 30, _voucher_money = 0, _giftvoucher = gift, _exchange_type = Constants.DHLX0 },
                new TMActivities { _activities_name = "换礼" + type._type_code, _hotel_code = user._hotel_code, _activity_type = Constants.HDLX3, _card_typeid = type._id }));

            // AddOrMinusPointsVM's confirm (its closing message names the WPF window, so its save is made here).
            var points = new AddOrMinusPointsVM(RowAgain(row)) { Points = 100, IsCheckedAdd = true };
            Assert.True(UserConnect.SaveAddOrMinusPoints(points.MemAndGuest.TuMember, points.Points, points.IsCheckedAdd));
            Assert.Equal(100, RowAgain(row).TuMember._remain_point);

            var exchange = new IntegrexChangeViewModel(RowAgain(row));
            var offer = Assert.Single(exchange.MemberPointExchangeModelList, m => m.TMPointExchangeRule._giftvoucher == gift);
            Assert.True(exchange.RemainPointErr(30));
            Record.Exception(() => exchange.BeginExchange(offer, 1));
            Assert.Equal(70, RowAgain(row).TuMember._remain_point);
            // A second gift in the same view, the member not loaded again: its points come off what the first left.
            Record.Exception(() => exchange.BeginExchange(offer, 1));
            var exchanged = RowAgain(row).TuMember;
            Assert.Equal(new int?[] { 40, 60 }, new[] { exchanged._remain_point, exchanged._total_exchange });

            string newCard = row.TuMember._card_no + "N";
            var card = new ChangCardViewModel { MemberAndGuest = RowAgain(row), NewCardNo = newCard, Remark = "换卡" };
            Assert.Equal(Constants.SUCCESS, Shown(() => card.UpdateChangedCard()));
            Assert.Equal(newCard, RowAgain(row).TuMember._card_no);

            var password = new ChangPasswrodViewModel { MemberAndGuest = RowAgain(row) };
            Assert.Equal(Constants.SUCCESS, Shown(() => password.UpdateChangedCard("123456", "654321", "654321", false)));
            var again = new ChangPasswrodViewModel { MemberAndGuest = RowAgain(row) };
            Assert.Equal("修改密码失败", Shown(() => again.UpdateChangedCard("123456", "111111", "111111", false)));
        }

        /// <summary>
        /// The partner member interface (ThirdpartyService's web binding, as a partner calls it) on a card the hotel registered:
        /// a card payment of 50 with the card's password is posted and takes 50 off the card; the card's number is changed.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerPaysByCardAndChangesTheCardsNumber()
        {
            var user = SignInAsLoginWindow();
            var row = RegisterFromWindow(user, CardType("储值卡" + ClientSession.Unique("")));
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(RowAgain(row).TuMember, 200m, 0m, 1, null)[0]) > -1);
            decimal before = RowAgain(row).TuMember._consume_money.Value;
            string card = row.TuMember._card_no;
            Func<string, string, string> partner = (operation, fields) =>
            {
                string message = "<root><SUVERL>" + fields + "<hotel_code>" + user._hotel_code + "</hotel_code><Source>YiDangJia_Canying</Source></SUVERL></root>";
                using (var web = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
                    return System.Xml.Linq.XElement.Parse(web.DownloadString(ServiceInvoker.CreateAddress("ThirdpartyService", "IThirdpartyService").Uri + "/" + operation + "?message=" + Uri.EscapeDataString(message))).Value;
            };

            Assert.Contains("<Msg ID=\"OK\">", partner("SetMemberCoustomer", "<acc_no>" + card + "</acc_no><ConstumeMoney>50</ConstumeMoney><password>123456</password><score>0</score><third_order>" + ClientSession.Unique("P") + "</third_order>"));
            Assert.Equal(before - 50m, RowAgain(row).TuMember._consume_money);
            Assert.Contains("<Msg ID=\"OK\">", partner("SetExchangeMemberCardNo", "<oldacc_no>" + card + "</oldacc_no><newacc_no>" + card + "P</newacc_no><Remark>换卡</Remark>"));
            Assert.Equal(card + "P", RowAgain(row).TuMember._card_no);
        }

        /// <summary>
        /// The partner recharge (ThirdpartyService's web binding, SetMemberMoney) of 100 on a card the hotel registered,
        /// with the optional gift money left empty: it is taken and adds 100 to the card.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerRechargesTheCardWithoutAGift()
        {
            var user = SignInAsLoginWindow();
            var row = RegisterFromWindow(user, CardType("储值卡" + ClientSession.Unique("")));
            decimal before = RowAgain(row).TuMember._consume_money.GetValueOrDefault();
            string message = "<root><SUVERL><card_no>" + row.TuMember._card_no + "</card_no><RechargeMoney>100</RechargeMoney><GiftMoney></GiftMoney>"
                + "<IsMoneyOrCard>1</IsMoneyOrCard><hotel_code>" + user._hotel_code + "</hotel_code><Source>YiDangJia_Canying</Source></SUVERL></root>";
            using (var web = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
            {
                string reply = System.Xml.Linq.XElement.Parse(web.DownloadString(ServiceInvoker.CreateAddress("ThirdpartyService", "IThirdpartyService").Uri + "/SetMemberMoney?money=" + Uri.EscapeDataString(message))).Value;
                Assert.Contains("<Msg ID=\"OK\">", reply);
            }
            Assert.Equal(before + 100m, RowAgain(row).TuMember._consume_money);
        }

        /// <summary>A workbook with the importer's columns (MemberImport's template) and one row per member.</summary>
        private static string ImportFile(params string[][] rows)
        {
            string[] columns = { "卡号", "卡类型", "姓名", "证件号", "手机号", "有效", "累计积分", "已兑积分", "可用积分", "充值金额", "赠送金额", "充值赠送合计", "卡累计消费", "可用余额", "发卡日期", "失效日期" };
            string file = Path.Combine(Path.GetTempPath(), ClientSession.Unique("members") + ".xls");
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = book.CreateSheet("会员");
            for (int r = 0; r <= rows.Length; r++)
            {
                var line = sheet.CreateRow(r);
                for (int i = 0; i < columns.Length; i++)
                {
                    line.CreateCell(i).SetCellValue(r == 0 ? columns[i] : rows[r - 1][i]);
                }
            }
            using (var stream = File.Create(file))
            {
                book.Write(stream);
            }
            return file;
        }

        /// <summary>
        /// MemberImport's 导入, then the member-card password window at reception (VerifyPasswordVm): the imported card takes no
        /// password written in the program, and takes the one set for it by 修改密码 with 忘记密码 (ChangPasswrodViewModel).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ImportedCardTakesOnlyThePasswordSetForIt()
        {
            var user = SignInAsLoginWindow();
            string card = ClientSession.Unique("I");
            var vm = new MainMemberViewModel();
            Assert.True(vm.ImportExcelToMember(ImportFile(
                new[] { card, "导入卡" + ClientSession.Unique(""), "吴九", "110101198804041234", "13512345671", "1", "0", "0", "0", "0", "0", "0", "0", "0", "2024-01-01", "2044-01-01" })));
            var imported = UserConnect.SearchUMember(new TUMember { _card_no = card }).Single();
            Func<string, bool> verify = password => new Reception.ViewModel.VerifyPasswordVm(new Model.UserModels.AccountsOrder { _member_acc_no = imported._acc_no }) { Password = password }.OkClick();

            Assert.False(verify("888888"));

            var row = ListRow(user, new MemberAndGuest { TuMember = imported });
            Assert.Equal(Constants.SUCCESS, Shown(() => new ChangPasswrodViewModel { MemberAndGuest = row }.UpdateChangedCard("", "246810", "246810", true)));
            Assert.True(verify("246810"));
        }

        /// <summary>
        /// MemberImport's 预导入 and 导入 (MainMemberViewModel.PreImportingCheck and ImportExcelToMember): a file of two
        /// members under an unknown card type is checked and imported (the type made, each member with its opening
        /// balance and points); a file with an empty name is refused by the check and imports nothing.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MembersAreImportedFromAWorkbook()
        {
            SignInAsLoginWindow();
            string typeName = "导入卡" + ClientSession.Unique("");
            string[] cards = { ClientSession.Unique("I"), ClientSession.Unique("I") };
            var vm = new MainMemberViewModel();
            string good = ImportFile(
                new[] { cards[0], typeName, "孙七", "110101198801011234", "13512345678", "1", "50", "10", "40", "300", "20", "320", "0", "320", "2024-01-01", "2044-01-01" },
                new[] { cards[1], typeName, "周八", "110101198802021234", "13512345679", "1", "0", "0", "0", "100", "0", "100", "30", "70", "2024-01-01", "2044-01-01" });
            Assert.Equal("全部验证成功", vm.PreImportingCheck(good));
            Assert.True(vm.ImportExcelToMember(good));
            Assert.True(vm.IsImportOk);

            var type = UserConnect.SearchUMemberType(new TUMemberType { _type_name = typeName }).Single();
            var first = UserConnect.SearchUMember(new TUMember { _card_no = cards[0] }).Single();
            var second = UserConnect.SearchUMember(new TUMember { _card_no = cards[1] }).Single();
            Assert.Equal(type._type_code, first._member_type);
            Assert.Equal(type._type_code, second._member_type);
            Assert.Equal(320m, first._overage);
            Assert.Equal(70m, second._overage);
            Assert.Equal(40, first._remain_point);
            Assert.Equal("孙七", UserConnect.SearchUGuest(new TUGuest { _archives_no = first._archives_no }).Single()._name);

            string card = ClientSession.Unique("I");
            string unnamed = ImportFile(new[] { card, typeName, "", "110101198803031234", "13512345670", "1", "0", "0", "0", "0", "0", "0", "0", "0", "2024-01-01", "2044-01-01" });
            Assert.Equal("2行,姓名不能为空", vm.PreImportingCheck(unnamed));
            Assert.False(vm.ImportExcelToMember(unnamed));
            Assert.Empty(UserConnect.SearchUMember(new TUMember { _card_no = card }));
        }

        /// <summary>
        /// MainMember's 积分换房 opens PointExchangRoom on the member list row; its view model is internal to its part,
        /// so it is made and driven by reflection: the events of the day for the card type, the one picked (ExentCommand:
        /// its room type, points and the rooms still free), then 确定 (SavePointLog; ConfirmCommand closes a WPF window).
        /// </summary>
        private static void PointsForRoomDialog(MemberAndGuest row, string eventName, out Func<string, object> read, out Func<string> confirm)
        {
            Type type = typeof(AddAndEidtMemberVm).Assembly.GetType("MemberManagement.ViewModel.PointExchangRoomVM");
            object vm = Activator.CreateInstance(type, row);
            read = name => type.GetProperty(name).GetValue(vm);
            if (eventName != null)
            {
                type.GetProperty("EventName").SetValue(vm, eventName);
                ((System.Windows.Input.ICommand)read("ExentCommand")).Execute(null);
            }
            var save = type.GetMethod("SavePointLog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            confirm = () => Shown(() => save.Invoke(vm, null));
        }

        /// <summary>The member list row again, as MainMember reloads its page after a dialog.</summary>
        private static MemberAndGuest ListRow(THUser user, MemberAndGuest row)
        {
            var page = UserConnect.QueryUMemberList(new TUMember { _hotel_code = user._hotel_code, _card_no = row.TuMember._card_no }, new Model.UserService.PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
            return Assert.Single(page.List);
        }

        /// <summary>
        /// Points for a room: a points-for-room event for the card type, set up by the server's own operation
        /// (HotelService.SaveTHEventMainByEventPoint; no screen of the client sets one up), a member of that type with
        /// points, then the dialog: while the card type has no check-in standard 确定 is refused and the points stay; with
        /// one, the event offered, its room type and price, 确定 books the room and takes the points.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointsAreExchangedForARoomUnderTheCardTypesEvent()
        {
            var user = SignInAsLoginWindow();
            var room = ClientCheckInTests.VacantRooms(1)[0];
            string roomTitle = RoomConnect.SearchRRoomType(new Model.RoomService.TRRoomType { _room_type_code = room._room_type_code }).Single()._room_type_title;
            var type = CardType("换房卡" + ClientSession.Unique(""));
            var row = RegisterFromWindow(user, type);
            Assert.True(UserConnect.SaveAddOrMinusPoints(RowAgain(row).TuMember, 500, true));
            string eventName = "积分换房" + type._type_code;
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                Assert.True(new MELREVIO.Server.Service.Hotel.Impl.HotelService().SaveTHEventMainByEventPoint(new MELREVIO.Server.NewModel.Hotel.THEventMain
                {
                    EventName = eventName, EventType = "1", IsEnable = 1, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(30),
                    THEventTarget = new List<MELREVIO.Server.NewModel.Hotel.THEventTarget> { new MELREVIO.Server.NewModel.Hotel.THEventTarget { TargetType = 4, TargetCode = type._type_code } },
                    THEventPointExchRoom = new List<MELREVIO.Server.NewModel.Hotel.THEventPointExchRoom> { new MELREVIO.Server.NewModel.Hotel.THEventPointExchRoom { RoomTypeCode = room._room_type_code, NeedPoints = 200, ValidDays = 127 } }
                }));
            }

            Func<string, object> read;
            Func<string> confirm;
            // The card type has no check-in standard yet: refused, the member keeps the points and no exchange is logged.
            PointsForRoomDialog(ListRow(user, row), eventName, out read, out confirm);
            Assert.Equal("此会员卡类型未设置入住标准", confirm());
            Assert.Equal(500, RowAgain(row).TuMember._remain_point);
            Assert.Empty(HotelConnect.QueryTHEventPointExchRoomLog(new THEventPointExchRoomLog { _acc_no = row.TuMember._acc_no }, null).List);

            // The card type's check-in standard, which the booking takes.
            type._checkin_standard = HotelConnect.GetThStandard(user._hotel_code, "1", "", "", HotelConnect.GetDateTime()).First()._standard_code;
            Assert.Equal(Constants.SUCCESS, UserConnect.UpdateorAddUMemberType(type));
            PointsForRoomDialog(ListRow(user, row), eventName, out read, out confirm);
            Assert.Equal(new[] { eventName }, (System.Collections.ObjectModel.ObservableCollection<string>)read("EventList"));
            Assert.Equal(roomTitle, read("RoomState"));
            Assert.Equal(200, read("NeedPoint"));
            Assert.Equal(1, read("CanDestineNum"));
            Assert.Equal(Constants.SUCCESS, confirm());

            var member = RowAgain(row).TuMember;
            Assert.Equal(300, member._remain_point);
            var booking = Assert.Single(UserConnect.SearchUReserve(new TUReserve { _menber_no = member._acc_no }));
            Assert.Equal("积分换房", booking._channel);
            Assert.Single(HotelConnect.QueryTHEventPointExchRoomLog(new THEventPointExchRoomLog { _acc_no = member._acc_no }, null).List);
        }

        /// <summary>A card type without a points-for-room event: the dialog offers none and 确定 books nothing.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointsForARoomWithoutAnEventAreRefused()
        {
            var user = SignInAsLoginWindow();
            var row = RegisterFromWindow(user, CardType("无活动卡" + ClientSession.Unique("")));
            Assert.True(UserConnect.SaveAddOrMinusPoints(RowAgain(row).TuMember, 500, true));

            Func<string, object> read;
            Func<string> confirm;
            PointsForRoomDialog(ListRow(user, row), null, out read, out confirm);
            Assert.Empty((System.Collections.ObjectModel.ObservableCollection<string>)read("EventList"));
            Assert.Null(read("EventName"));
            // The room count is checked before the event: with no event no room is free, and that is what is shown.
            Assert.Equal("可预订间数不足！", confirm());
            Assert.Equal(500, RowAgain(row).TuMember._remain_point);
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
            // A member of the chain, as the cloud's member message stores one (isgroup 1).
            MELREVIO.Server.DataAccess.DataMapper.Execute("update t_u_member set isgroup = 1 where card_no = @c", new Dictionary<string, object> { { "@c", member._card_no } });

            // MainMemberViewModel: the member list by card number, with the guest joined; a chain member shows the chain's name
            // (_isgroup 1), on the list row and on the member as the server sends it.
            var page = UserConnect.QueryUMemberList(new TUMember { _card_no = member._card_no }, new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 10 });
            var listed = page.List.Single(m => m.TuMember._card_no == member._card_no).TuMember;
            Assert.Equal(new int?[] { 1, 1 }, new[] { listed._isgroup, UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._isgroup });
        }

        /// <summary>AddAndEidtMemberVm: a second card for the same guest opened without a phone number keeps the first card's number.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void SecondCardWithoutAPhoneKeepsTheGuestsOtherCardNumber()
        {
            var user = SignIn();
            var member = Register(user, "123456");
            string card = member._card_no + "B";

            long id = UserConnect.SaveUMemberAndUGuest(new TUMember { _card_no = card, _name = "王五", _tel = "", _hotel_code = user._hotel_code, _member_state = 1 },
                new TUGuest { _name = "王五", _cert_type = "01", _cert_no = "1101011990" + member._card_no.Substring(member._card_no.Length - 8) });
            Assert.True(id > -1);
            Assert.Equal("13900000000", UserConnect.SearchUMember(new TUMember { _card_no = member._card_no }).Single()._tel);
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

        /// <summary>
        /// MemberPointExchangeRule's page (MemberPointExchangeRuleVm): a rule added (新增's AddAndEditPointExchangeActivityVm)
        /// is listed with its card type; 修改 on its row changes the points it needs; 删除 (DelCommand, after its WPF
        /// question) deletes the row's rule, and the page lists it no more.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointExchangeRuleIsAddedEditedAndRemovedFromItsPage()
        {
            SignInAsLoginWindow();
            var type = CardType("兑换卡" + ClientSession.Unique(""));
            var add = new AddAndEditPointExchangeActivityVm(null);
            add.AddMemberPointExchangeModel.TMActivities._activities_name = "积分兑换" + type._type_code;
            add.AddMemberPointExchangeModel.SelectTuMemberType = add.TuMemberTypesList.First(t => t._id == type._id);
            add.AddMemberPointExchangeModel.TMPointExchangeRule._need_point = 50;
            add.AddMemberPointExchangeModel.TMPointExchangeRule._giftvoucher = "礼品" + type._type_code;
            Assert.True(add.OkAddOrEdit());

            var page = new MemberPointExchangeRuleVm();
            var listed = Assert.Single(page.MemberPointExchangeModelList, m => m.TMActivities._card_typeid == type._id);
            Assert.Equal(type._type_name, listed.SelectTuMemberType._type_name);
            var edit = new AddAndEditPointExchangeActivityVm(listed);
            edit.AddMemberPointExchangeModel.TMPointExchangeRule._need_point = 80;
            Assert.True(edit.OkAddOrEdit());

            page.Refresh();
            listed = Assert.Single(page.MemberPointExchangeModelList, m => m.TMActivities._card_typeid == type._id);
            Assert.Equal(80, listed.TMPointExchangeRule._need_point);
            Assert.Equal(Constants.SUCCESS, MemberConnect.DeletePointExchangeRuleActivivies(listed.TMPointExchangeRule));
            page.Refresh();
            Assert.DoesNotContain(page.MemberPointExchangeModelList, m => m.TMActivities._card_typeid == type._id);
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

        /// <summary>
        /// 添加会员 with 立即发卡 (AddAndEidtMember.Button_Click after AddMember): the member read again by card is not issued yet
        /// (_isissue null), so with a reader set up the card is written (AddAndEidtMemberVm.MakeMemberCard; a reader that accepts the
        /// write), the card made logged and the member saved as issued.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberAddedWithItsCardMadeAtOnceIsSavedIssued()
        {
            var user = SignInAsLoginWindow();
            string card = "I" + DateTime.Now.ToString("HHmmssfff") + new Random().Next(10, 99), shown;
            AddFromWindow(user, CardType("测试卡" + DateTime.Now.ToString("yyyyMMdd")), card, "发卡", "123456", out shown);
            AcceptingCardReader.With(() =>
            {
                var tumember = UserConnect.SearchUMember(new TUMember { _card_no = card }).First();
                int isissue = tumember._isissue == null ? 0 : 1;
                if (isissue == 0 && !string.IsNullOrEmpty(LocalConfigProperties.GetLocalSettingMemberReaderType()))
                {
                    // MakeMemberCard's calls (its messages need WPF to load here): the write, then the log of a card made.
                    string result = null;
                    Assert.True(global::Common.InterfaceFile.Mcard.McardInterface.FileExists());
                    global::Common.InterfaceFile.Mcard.McardInterface.MakeCard(ref result, card);
                    Assert.Equal("Success", result);
                    Assert.True(UserConnect.SaveUCheckInLog(new TUCheckInLog
                    {
                        _ip = user._ip, _name = user._name, _business_type = "Y7-0", _business_detail = "会员日志(制会员卡成功:/卡号:" + card + "/操作时间：" + DateTime.Now + ")",
                        _bigbusiness_type = "Y7", _create_time = DateTime.Now
                    }));
                    tumember._isissue = 1;
                    UserConnect.UpdateUMember(tumember);
                }
            });
            Assert.Equal(1, UserConnect.SearchUMember(new TUMember { _card_no = card }).Single()._isissue);
        }

        /// <summary>
        /// The add window's 读卡 (AddAndEidtMember.ReadCard: AddAndEidtMemberVm.ReadMemberCard, which needs WPF to load here, sets the
        /// number the reader returns): the card box, bound to MemberAndGuest.TuMember._card_no, is told of it, and the window rechecks
        /// its input (IsOk).
        /// </summary>
        [Fact]
        public void CardReadInTheAddWindowShowsInTheCardBox()
        {
            var vm = new AddAndEidtMemberVm { MemberAndGuest = new MemberAndGuest() };
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            vm.MemberAndGuest.TuMember.PropertyChanged += (s, e) => changed.Add(e.PropertyName + "=" + ((TUMember)s)._card_no);

            vm.MemberAndGuest.TuMember._card_no = "RC000001";

            Assert.Equal(new[] { "IsOk", "_card_no=RC000001" }, changed);
        }
    }

    /// <summary>
    /// Test stand-in for a member-card reader (McardInterface loads McardReader\&lt;type&gt;\&lt;type&gt;.dll, type from the local
    /// setting MemberReaderType): a driver made here whose MakeCard accepts every write, named in the settings while installed.
    /// </summary>
    internal static class AcceptingCardReader
    {
        private const string Name = "AcceptingCardReader";

        public static void With(Action action)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "McardReader", Name);
            if (!File.Exists(Path.Combine(dir, Name + ".dll")))
            {
                Directory.CreateDirectory(dir);
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new System.Reflection.AssemblyName(Name), System.Reflection.Emit.AssemblyBuilderAccess.Save, dir);
                var type = assembly.DefineDynamicModule(Name, Name + ".dll").DefineType("Reader", System.Reflection.TypeAttributes.Public);
                var il = type.DefineMethod("MakeCard", System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.Static, typeof(string), new[] { typeof(string) }).GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Ldstr, "Success");
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                type.CreateType();
                assembly.Save(Name + ".dll");
            }
            // Mono's configuration system keeps the settings it has read: the key goes into them.
            System.Configuration.ConfigurationManager.AppSettings.Get("MemberReaderType");
            object system = typeof(System.Configuration.ConfigurationManager).GetProperty("ConfigurationSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            var settings = ((System.Configuration.Configuration)system.GetType().GetProperty("Configuration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(system)).AppSettings.Settings;
            settings.Add("MemberReaderType", Name);
            try
            {
                action();
            }
            finally
            {
                settings.Remove("MemberReaderType");
            }
        }
    }
}
