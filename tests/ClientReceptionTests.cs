using System;
using System.Linq;
using Common;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using RoomPageUtil = Model.RoomModels.PageUtil;
using TUOrderRela = Model.UserService.TUOrderRela;
using UserPageUtil = Model.UserService.PageUtil;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The reception part (014): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientReceptionTests
    {
        /// <summary>RoomChargeVm.OkClick, full-day rent: shift, settlement item, then the charge.</summary>
        private static THAccounts PostRoomCharge(THUser user, string orderNo, decimal money)
        {
            var account = new THAccounts
            {
                _no = orderNo,
                _room_no = "8101",
                _money = money,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = Constants.YYXM_SR_FF_QRZ,
                _business_detail = "收入-房费-全日租",
                _room_night_no = 1.0f
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = account._business_type }).FirstOrDefault());
            Assert.True(HotelConnect.SaveHAccounts(account));
            return account;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoomChargeIsPostedToTheFolio()
        {
            var user = SignIn();
            var orderNo = Unique("RC");

            PostRoomCharge(user, orderNo, 268m);

            // AccountsProcessVm.ComputeSingleAccAndStat: the folio of a single order ("#" for no team).
            var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }, "#");
            var line = Assert.Single(balance.List);
            Assert.Equal(Constants.YYXM_SR_FF_QRZ, line._business_type);
            Assert.Equal(268m, line._money);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashDepositIsCollected()
        {
            var user = SignIn();
            var orderNo = Unique("YJ");

            // PayDepositVm.OkClick, cash: shift, settlement item, the deposit line.
            var deposit = new THAccounts
            {
                _no = orderNo,
                _money = 500m,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = Constants.YYXM_JS_YJ_XJ,
                _payment_method = "ZFFS-XJ"
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = deposit._business_type }).FirstOrDefault());

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(deposit));
            Assert.Equal(500m, HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).Single()._money);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashPaymentIsTakenOnTheFolio()
        {
            var user = SignIn();
            var orderNo = Unique("SK");
            PostRoomCharge(user, orderNo, 268m);

            // CollectionVM.SaveHandle, cash, posted at once ("#"): the collection line under the shift.
            long? id;
            var result = HotelConnect.CollectionHAccounts(new THAccounts
            {
                _money = 268m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = "YW-JS-SK-XJ",
                _business_detail = "现金收款",
                _payment_method = "ZFFS-XJ",
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            }, new Model.MemberService.TUMember(), out id);

            Assert.Equal(Constants.SUCCESS, result);
            var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }, "#");
            Assert.Equal(2, balance.List.Count);
            Assert.Equal(268m, balance.List.Where(a => a._business_type == "YW-JS-SK-XJ").Sum(a => a._money));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PartOfTheBillIsWaived()
        {
            var user = SignIn();
            var orderNo = Unique("MD");
            PostRoomCharge(user, orderNo, 268m);

            // FreeVM.SaveHandle: a waiver line (YW-JS-MD) under the shift.
            var result = HotelConnect.FreeHAccounts(new THAccounts
            {
                _money = 68m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = Constants.YYXM_JS_MD,
                _business_detail = "免单",
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            });

            Assert.Equal(Constants.SUCCESS, result);
            Assert.Contains(HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }),
                a => a._business_type == Constants.YYXM_JS_MD && a._money == 68m);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void NonResidentOrderIsOpened()
        {
            SignIn();

            // TemporaryVM: a new walk-in order, then its relation row read back for the window.
            var order = HotelConnect.SaveTemporaryOrder();
            Assert.False(string.IsNullOrEmpty(order._order_no));

            var rela = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _order_no = order._order_no }, null).List.FirstOrDefault();
            Assert.NotNull(rela);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChequePaymentIsTaken()
        {
            var user = SignIn();
            var orderNo = Unique("ZP");
            PostRoomCharge(user, orderNo, 268m);

            // OtherVM.SaveHandle, cheque: the settlement item, then the payment line under the shift.
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = Constants.YYXM_JS_ZP }).FirstOrDefault());
            var result = HotelConnect.OtherHAccounts(new THAccounts
            {
                _money = 268m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = Constants.YYXM_JS_ZP,
                _business_detail = "支票号：" + orderNo,
                _payment_method = Constants.ZFFS_QT,
                _class_no = HotelConnect.SearchHShiftNo(),
                _custom_acc_no = orderNo,
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            });

            Assert.Equal(Constants.SUCCESS, result);
            Assert.Contains(HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }),
                a => a._business_type == Constants.YYXM_JS_ZP && a._money == 268m);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChargesAreMergedIntoOne()
        {
            var user = SignIn();
            var orderNo = Unique("HB");
            PostRoomCharge(user, orderNo, 100m);
            PostRoomCharge(user, orderNo, 168m);
            var lines = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).ToList();
            Assert.Equal(2, lines.Count);

            // MergeAccVM.Save: the merged entry takes the first line's id and number and the total; each source by id.
            var merged = new THAccounts
            {
                _id = lines[0]._id,
                _no = orderNo,
                _hotel_code = user._hotel_code,
                _money = 268m,
                _room_night_no = lines.Sum(l => l._room_night_no),
                _business_detail = "原有【2】笔【全日租】账务合并"
            };
            var sources = lines.Select(l => new THAccounts { _id = l._id, _hotel_code = l._hotel_code, _no = l._no }).ToArray();

            Assert.Equal("成功", HotelConnect.SaveMergeAcc(merged, sources));
            var after = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code });
            Assert.Equal(268m, after.Where(a => a._red != 1).Sum(a => a._money));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChargeIsSplitIntoParts()
        {
            var user = SignIn();
            var orderNo = Unique("SP");
            PostRoomCharge(user, orderNo, 300m);
            var charge = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).Single();

            // SplitAccVM.Save: the parts must add up to the entry.
            var parts = new[]
            {
                new THAccounts { _money = 100m, _no = orderNo, _business_type = charge._business_type, _business_detail = charge._business_detail },
                new THAccounts { _money = 200m, _no = orderNo, _business_type = charge._business_type, _business_detail = charge._business_detail }
            };
            var parm = new THAccounts { _hotel_code = user._hotel_code, _id = charge._id, _money = charge._money, _no = charge._no, _business_detail = charge._business_detail };

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveSplitAcc(parm, parts));
            var after = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code });
            Assert.Equal(300m, after.Where(a => a._red != 1).Sum(a => a._money));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InvoiceRecordIsSavedAndDeleted()
        {
            var user = SignIn();
            var orderNo = Unique("FP");

            // BeInvoicedVm.SaveHInvoiceRecords, then the list the window reloads, then DeleteHInvoiceRecords.
            Assert.True(HotelConnect.SaveHInvoiceRecords(new THInvoiceRecords
            {
                _order_no = orderNo,
                _room_no = "8101",
                _guest_name = "张三",
                _consume_amount = 268m,
                _invoice_no = Unique("NO"),
                _invoice_type = "客人账务",
                _invoice_amount = 268m,
                _invoice_operator = user._name,
                _invoice_datetime = DateTime.Now
            }));
            var saved = Assert.Single(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = orderNo }, null).List);
            Assert.Equal(268m, saved._invoice_amount);

            Assert.True(HotelConnect.DeleteHInvoiceRecords(saved));
            Assert.Empty(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = orderNo }, null).List);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrdersAreFoundByRelation()
        {
            SignIn();

            // OrderInquiryVm.QueryBySelectOrderList: one page of orders.
            var page = UserConnect.QueryAllTUOrderRelaPage(new TUOrderRela(), new UserPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PastShiftsAreListedByDate()
        {
            SignIn();

            // ShiftDateQueryVm.Refresh: handed-over shifts (_whether 1) in the chosen range, first page.
            var page = HotelConnect.SearchHShiftPage(
                new THShift { _WhereBeginTime = DateTime.Today.AddDays(-30), _WhereEndTime = DateTime.Now, _whether = 1 },
                new RoomPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.All(page.List, s => Assert.Equal(1, s._whether));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChangeBillsAreListedByDate()
        {
            SignIn();

            // ChangeOrderManageVm.Search: every operator, today.
            var page = HotelConnect.SearchHChangeOrder(
                new THChangeOrder { CreateTime1 = DateTime.Today, CreateTime2 = DateTime.Today.AddDays(1) },
                new RoomPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UnknownMemberCardFindsNoMember()
        {
            SignIn();

            // VerifyPasswordVm.OkClick: a card that is not on file gives no member, so the password is refused.
            var members = UserConnect.QueryUMember(new Model.UserService.TUMember { _acc_no = Unique("NOCARD") });

            Assert.Empty(members);
        }
    }
}
