/*
 * Drives the customer-management client against a running server: companies, agencies and their
 * commissions are saved, charges and advances are booked, then listed, paged, settled into books,
 * imported from Excel, invoiced and queried. Helpers such as NewCompany, NewAgency, Charge and
 * Advance build the server state through the same connector calls the screens use, and each test
 * chains them before reading the result back. Settling screens get receipt lines from Receive
 * through the static Messenger.Default, so any view model left registered would take later
 * receipts; tests unregister each one they finish with. Tests that build view models sign in
 * through LoginViewModel first, so global::Common.User holds the user those view models read.
 */
extern alias common;
using System;
using System.Collections.Generic;
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The customer-management module (CustomerManagement): each job's server calls as its view models make them, against a running server.
    /// </summary>
    public class ClientCustomerManagementTests
    {
        /// <summary>
        /// Server calls answer with a string. Saves of companies and agencies are compared to it
        /// exactly, while charge entries and AccountsClear are only checked to start with it.
        /// </summary>
        private const string Success = "Success";

        /// <summary>AddUnitViewModel.Save for a new company with one agreed price.</summary>
        internal static TUProtocolUnit NewCompany(THUser user, string roomType = "RT01")
        {
            // The company runs from today for 20 years, with _attach_amount -1, the value the
            // import test gives for "无限制". _creater and _hotel_code come from the signed-in user.
            var unit = new TUProtocolUnit
            {
                _name = Unique("单位"),
                _archives_no = Model.WareHouseConnect.GetSerialNo("UNIT"),
                _contract_begin = DateTime.Today,
                _contract_end = DateTime.Today.AddYears(20),
                _attach_amount = -1,
                _secrecy = 0,
                _standard_type = "1",
                _standard = "HSTAND150117000001",
                _is_disable = 0,
                _creater = user._user_id,
                _hotel_code = user._hotel_code
            };
            // One agreed price for the given room type, tied to the company by its archive number;
            // CompanyIsSavedWithItsPriceListedAndDisabled expects 188 back.
            var prices = new List<TUProtocolPrice>
            {
                new TUProtocolPrice { _price = 188m, _first_deposit = 100m, _room_type_code = roomType, _archives_no = unit._archives_no }
            };
            // The spell is built from the name before saving; the paging test searches companies
            // by this kind of spell.
            unit._spell = new common::Common.Utils.GetPingyin().Convert(unit._name, false);
            // Company and price list go in one call; the company is returned with its generated
            // archive number for the callers' later lookups.
            Assert.Equal(Success, UserConnect.UpdateorAddUProtocolUnit(unit, prices));
            return unit;
        }

        /// <summary>The company's row in 单位账务 (UnitAccountPrcessViewModel's list).</summary>
        private static Model.HotelModels.UnitAccountModel CompanyRow(THUser user, TUProtocolUnit unit)
        {
            // The filter is by name, custom type 0 and hotel, first page of 20. Single then picks
            // the row by archive number, so it throws if the company is not among those 20 rows or
            // appears twice.
            return UserConnect.QueryUnitAttcounPage(new TUMedi { _unit_name = unit._name, _custom_type = 0, _hotel_code = user._hotel_code }, new PageUtil { _pageIndex = 1, _pagesize = 20 })
                .List.Single(a => a._archives_no == unit._archives_no);
        }

        /// <summary>A charge booked to the customer's account (what a checkout to the company leaves).</summary>
        internal static THUnitAccount Charge(THUser user, string customer, int customType, decimal money, string businessType = "YW-DWJS-FY", string orderNo = null)
        {
            // _is_settle 0 keeps the entry among the open charges. The default business type is
            // YW-DWJS-FY; callers whose queries filter on YW-JS-GZ-DW or YW-JS-GZ-ZJ pass that
            // type explicitly.
            var entry = new THUnitAccount
            {
                _custom_acc = customer,
                _custom_type = customType,
                _business_type = businessType,
                _business_detail = "单位挂账费用",
                _order_no = orderNo,
                _money = money,
                _is_settle = 0,
                _time = DateTime.Now,
                _creater = user._user_id,
                _hotel_code = user._hotel_code
            };
            // The entry object is returned as built; callers that need its server id read it back
            // with SelectUnitAccount.
            Assert.StartsWith(Success, HotelConnect.UpdateorAddHUnitAccount(entry));
            return entry;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CompanyIsSavedWithItsPriceListedAndDisabled()
        {
            var user = SignIn();
            // NewCompany already asserts the save, so the test starts from a company with one
            // price of 188.
            var unit = NewCompany(user);

            // UnitMainViewModel.Refresh by name, then GetDetailInfo reads the agreed prices.
            var page = UserConnect.SearchUProtocolUnitPage(new TUProtocolUnit { _name = unit._name }, new PageUtil { _pageIndex = 1, _pagesize = 20 }, false);
            // Assert.Single both checks that the name search found exactly this company and hands
            // back the row that is saved again below.
            var saved = Assert.Single(page.List);
            Assert.Equal(unit._archives_no, saved._archives_no);
            // Prices are read by archive number, so only the price saved with this company is
            // returned.
            var price = Assert.Single(UserConnect.SearchUProtocolPrice(new TUProtocolPrice { _archives_no = unit._archives_no }));
            Assert.Equal(188m, price._price);

            // DisableHandle saves the company with the flag turned.
            saved._is_disable = 1;
            // A null price list saves only the company fields; the price saved earlier is not part
            // of this call.
            Assert.Equal(Success, UserConnect.UpdateorAddUProtocolUnit(saved, null));
            // Reading back by archive number shows the flag as stored on the server, not the local
            // object changed above.
            Assert.Equal(1, UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = unit._archives_no }).Single()._is_disable);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void IntermediaryIsSavedWithItsCommissionAndListed()
        {
            var user = SignIn();
            // _ratio is kept as the string it is given and compared verbatim at 116;
            // _attach_amount -1 matches the companies' setting.
            var medi = new TUMedi
            {
                _medi_name = Unique("中介"),
                _medi_code = Model.WareHouseConnect.GetSerialNo("MEDI"),
                _arch_mode = 1,
                _ratio = "10|5",
                _attach_amount = -1,
                _is_disable = 0,
                _hotel_code = user._hotel_code
            };
            // One commission row for room type RT01 at 160, linked by the agency code.
            var rakeBack = new List<TUMedRakeBack> { new TUMedRakeBack { _medi_code = medi._medi_code, _room_type_code = "RT01", _room_price = 160m } };

            Assert.Equal(Success, UserConnect.UpdateorAddUMedi(medi, rakeBack));

            // IntermediaryViewModel.Refresh by name, then the commission per room type.
            var saved = Assert.Single(UserConnect.SearchUMediPage(new TUMedi { _medi_name = medi._medi_name }, new PageUtil { _pageIndex = 1, _pagesize = 20 }).List);
            Assert.Equal("10|5", saved._ratio);
            Assert.Equal(160m, UserConnect.SearchUMedRakeBack(new TUMedRakeBack { _medi_code = medi._medi_code }).Single()._room_price);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OpenChargesOfACompanyAreListedWithTheGuestOfTheirOrder()
        {
            var user = SignIn();
            var unit = NewCompany(user);
            // A stay moved to the company's account, and an entry whose order is not on file.
            string orderNo = Unique("DD");
            string guest = Unique("张三");
            // The order row is written straight to t_u_order with room 8101 and the guest's name,
            // so the charge below can be listed with that guest and room.
            MELREVIO.Tests.ServerCall.Sql("insert into t_u_order (order_no, room_no, room_type_code, name, hotelcode) values (@p0, '8101', 'RT8101', @p1, @p2)", orderNo, guest, user._hotel_code);
            Charge(user, unit._archives_no, 0, 300m, "YW-JS-GZ-DW", orderNo);
            // This order number is on no order, and the page lists its charge under "临客" (checked
            // at 143).
            Charge(user, unit._archives_no, 0, 200m, "YW-JS-GZ-DW", Unique("NONE"));
            // GuaVM.SaveHandle on a team's master account (团队总账务: the relation code as its order).
            string team = Stays.CheckIn(user, 1, team: true).Single().RelaCode;
            Charge(user, unit._archives_no, 0, 100m, "YW-JS-GZ-DW", team);

            // UnitAccountPrcessViewModel.RefreshUnSettled: the page and the unpaged totals.
            var filter = new THUnitAccount { _custom_acc = unit._archives_no, _is_settle = 0, _business_type = "YW-JS-GZ-DW", _hotel_code = user._hotel_code };
            var page = HotelConnect.SelectUnitAccountPage(filter, new Model.RoomModels.PageUtil { _pageIndex = 1, _pagesize = 20 });
            // With a page size of 20 all three charges fit on the first page.
            Assert.Equal(3, page.List.Count);
            var stay = page.List.Single(x => x._UnitAccount._order_no == orderNo);
            Assert.Equal(guest, stay._name);
            Assert.Equal("8101", stay._room_no);
            Assert.Equal("临客", page.List.Single(x => x._UnitAccount._order_no != orderNo && x._UnitAccount._order_no != team)._name);
            Assert.Equal(UserConnect.SearchUTeam(new TUTeam { _rela_code = team }).Single()._team_name, page.List.Single(x => x._UnitAccount._order_no == team)._name);
            // The unpaged query sums every open entry of the filter: 300 + 200 + 100 = 600.
            Assert.Equal(600m, HotelConnect.SelectUnitAccount(filter).Sum(x => x._UnitAccount._money));

            // The company's account row: QueryUnitAttcounPage.
            var account = UserConnect.QueryUnitAttcounPage(new TUMedi { _unit_name = unit._name, _custom_type = 0, _hotel_code = user._hotel_code }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            // Contains, not Single: the check is only that the company has a row on its account
            // list.
            Assert.Contains(account.List, a => a._archives_no == unit._archives_no);
        }

        /// <summary>
        /// AccountClearingVM.Save: two open charges of a company settled with cash; the company's 账簿 tab
        /// (UnitAccountPrcessViewModel.RefreshAccount on its account row) shows the book with their sum as 挂账金额 and 核对金额.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OpenChargesAreSettledWithCashIntoABook()
        {
            // A successful sign-in returns null, and it leaves the user in global::Common.User,
            // which the next line reads and the view model at 183 relies on.
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            // Two charges of the default type YW-DWJS-FY, 120 and 80, so the cash receipt below
            // must be 200.
            Charge(user, unit._archives_no, 0, 120m);
            Charge(user, unit._archives_no, 0, 80m);
            // No business-type filter, so both charges are picked up as the entries to settle.
            var open = HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _is_settle = 0, _hotel_code = user._hotel_code });

            // AccountClearingVM.Save: the ticked entries against the receipt lines (SettlementList).
            var receipt = new THUnitAccount
            {
                _business_type = "YW-DWJS-SK-XJ",
                _business_detail = "单位结算-现金",
                _money = 200m,
                _custom_acc = unit._archives_no,
                _custom_type = 0,
                _creater = user._user_id,
                _class_no = HotelConnect.SearchHShiftNo(),
                _hotel_code = user._hotel_code
            };
            // AccountsClear takes the open entries and the receipt lines together; here the single
            // cash line of 200 equals the 120 + 80 being cleared.
            Assert.StartsWith(Success, HotelConnect.AccountsClear(open.Select(x => x._UnitAccount).ToList(), new List<THUnitAccount> { receipt }));

            // After settling, no open YW-DWJS-FY entry is left for the company.
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _is_settle = 0, _business_type = "YW-DWJS-FY", _hotel_code = user._hotel_code }));
            var row = CompanyRow(user, unit);
            // The view model is built with null arguments just to run RefreshAccount, which fills
            // the row's AccSetManageList.
            new CustomerManagement.ViewModel.UnitAccountPrcessViewModel(null, null).RefreshAccount(row);
            // Settling made exactly one book; its 挂账金额 and 核对金额 are both the 200 settled.
            var book = Assert.Single(row.AccSetManageList)._AccountBook;
            Assert.Equal(200m, book._gua_moeny);
            Assert.Equal(200m, book._check_money);
        }

        /// <summary>BeforehandReceivablesViewModel.Save, cash unless told: the entry, then the balance on the company or agency.</summary>
        internal static void Advance(THUser user, string customer, int customType, decimal money, string businessType = "YW-DWYSK-XJ")
        {
            // The receipt entry is booked first; the customer's stored balance is raised by a
            // separate save below, and tests later compare both.
            Assert.StartsWith(Success, HotelConnect.UpdateorAddHUnitAccount(new THUnitAccount
            {
                _custom_type = customType,
                _custom_acc = customer,
                _time = DateTime.Now,
                _money = money,
                _creater = user._name,
                _business_type = businessType,
                _business_detail = "预收款-现金"
            }));
            // Custom type 0 is a company; any other value is treated as an agency.
            if (customType == 0)
            {
                var unit = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = customer }).First();
                // Convert.ToDecimal counts a missing balance as 0, so a first advance of 500 on a
                // new company leaves 500.
                unit._balance = money + Convert.ToDecimal(unit._balance);
                // A null price list saves only the balance change and leaves the agreed prices
                // alone.
                Assert.Equal(Success, UserConnect.UpdateorAddUProtocolUnit(unit, null));
            }
            else
            {
                var medi = UserConnect.SearchUMedi(new TUMedi { _medi_code = customer }).First();
                medi._balance = money + Convert.ToDecimal(medi._balance);
                // The agency is saved with a null commission list, so only its balance changes.
                Assert.Equal(Success, UserConnect.UpdateorAddUMedi(medi, null));
            }
        }

        /// <summary>
        /// AccountClearingVM.Save in invoice mode: its prepaid balance (GetYskYue: the company query for a company, the
        /// agency query for an agency), then the ticked open charges against one receipt line from the prepaid money.
        /// </summary>
        private static string SettleFromAdvance(THUser user, string customer, int customType, decimal money)
        {
            // Only open charges of the customer's own kind are taken: YW-JS-GZ-DW for a company,
            // YW-JS-GZ-ZJ for anything else.
            var open = HotelConnect.SelectUnitAccount(new THUnitAccount
            {
                _custom_acc = customer,
                _hotel_code = user._hotel_code,
                _is_settle = 0,
                _business_type = customType == 0 ? "YW-JS-GZ-DW" : "YW-JS-GZ-ZJ"
            });
            // The amount may not exceed the prepaid balance; if it does, the test fails with the
            // message 预收款余额不足 before anything is settled.
            Assert.True(money <= PrepaidBalance(customer, customType), "预收款余额不足");
            // One receipt line of type YW-DWJS-YSK, already marked settled, pays the whole amount
            // out of the advance.
            var fromAdvance = new THUnitAccount
            {
                _custom_acc = customer,
                _custom_type = customType,
                _business_type = "YW-DWJS-YSK",
                _money = money,
                _is_settle = 1,
                _creater = user._user_id,
                _class_no = HotelConnect.SearchHShiftNo()
            };
            // The raw result of AccountsClear is returned so each caller checks it.
            return HotelConnect.AccountsClear(open.Select(x => x._UnitAccount).ToList(), new List<THUnitAccount> { fromAdvance });
        }

        private static decimal PrepaidBalance(string customer, int customType)
        {
            // Both queries are keyed by _medi_code, which holds the company's archive number for
            // type 0 and the agency code otherwise; the custom type picks the query.
            var row = customType == 0
                ? UserConnect.QueryUnitAttcoun(new TUMedi { _medi_code = customer, _custom_type = 0 }).FirstOrDefault()
                : UserConnect.QueryUMedi(new TUMedi { _medi_code = customer, _custom_type = 1 }).FirstOrDefault();
            // No account row gives a balance of 0, so the guard in SettleFromAdvance then refuses
            // any positive amount.
            return row == null ? 0 : row._yskye;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CompanyBillIsSettledFromItsAdvancePayment()
        {
            var user = SignIn();
            var unit = NewCompany(user);
            Advance(user, unit._archives_no, 0, 500m);
            Charge(user, unit._archives_no, 0, 300m, "YW-JS-GZ-DW");
            // The advance shows in full before settling; the charge of 300 has not touched it.
            Assert.Equal(500m, PrepaidBalance(unit._archives_no, 0));

            // The 300 open charge is paid from the advance.
            Assert.StartsWith(Success, SettleFromAdvance(user, unit._archives_no, 0, 300m));

            // 500 advance less 300 paid leaves 200 on the account query.
            Assert.Equal(200m, PrepaidBalance(unit._archives_no, 0));
            // The balance stored on the company record also drops to 200, which shows the
            // settlement updates it as well.
            Assert.Equal(200m, UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = unit._archives_no }).Single()._balance);
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _is_settle = 0, _business_type = "YW-JS-GZ-DW", _hotel_code = user._hotel_code }));
        }

        /// <summary>An agency as the customer lists hold it (custom type 1), with one agreed commission.</summary>
        internal static TUMedi NewAgency(THUser user)
        {
            // Same fields as in IntermediaryIsSavedWithItsCommissionAndListed, with a fresh code
            // from the MEDI serial.
            var medi = new TUMedi
            {
                _medi_name = Unique("中介"),
                _medi_code = Model.WareHouseConnect.GetSerialNo("MEDI"),
                _arch_mode = 1,
                _ratio = "10|5",
                _attach_amount = -1,
                _is_disable = 0,
                _hotel_code = user._hotel_code
            };
            // An empty commission list, so the agency is saved with no rake-back rows.
            Assert.Equal(Success, UserConnect.UpdateorAddUMedi(medi, new List<TUMedRakeBack>()));
            return medi;
        }

        /// <summary>
        /// A list screen's view model whose Refresh posts its load (IsBusy = true) to the WPF dispatcher, which Mono does not
        /// have: made without its constructor, so the test sets the page fields and starts the load itself.
        /// </summary>
        private static T Unposted<T>()
        {
            // GetUninitializedObject runs no constructor and no field initializer, so every field
            // starts at its default and the caller sets only what the load reads.
            return (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
        }

        /// <summary>Waits until a view model's own background load (its IsBusy, which hides the base one) has finished.</summary>
        private static void Loaded(Func<bool> busy)
        {
            // Polls up to 300 times, 100 ms apart, about 30 seconds in all; a load still running
            // after that fails the assertion instead of hanging the run.
            for (int i = 0; i < 300 && busy(); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(busy());
        }

        /// <summary>
        /// 协议单位 (UnitMainView) and 单位账务 (UnitAccountPrcessView) past their first page: each pager's page 2 lists the 21st
        /// company of the name typed in (UnitMainViewModel's pageindex, then the load its Refresh starts;
        /// UnitAccountPrcessViewModel.Refresh(2, …)) and a company's open charge after its first 20 (未结账务: pageIndex, then RefreshUnSettled).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CompaniesAndTheirChargesAreListedPastTheFirstPage()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            // Each company gets the name or spell plus a two-digit index (00 to 20), so one name
            // or spell search matches all 21.
            string name = Unique("翻页单位"), spell = new common::Common.Utils.GetPingyin().Convert(name, false);
            try
            {
                // 21 rows make page 2 hold exactly one company, which is what the assertions
                // expect; 21 - 20 = 1 only when the page size is 20.
                for (int i = 0; i < 21; i++)
                {
                    // archives_no is set to the same text as the name, so a company can be found
                    // later knowing only name + index.
                    MELREVIO.Tests.ServerCall.Sql("insert into t_u_protocol_unit (name, spell, archives_no, hotel_code, is_disable) values (@p0, @p1, @p0, @p2, 0)",
                        name + i.ToString("D2"), spell + i.ToString("D2"), user._hotel_code);
                    // Every one of the 21 charges belongs to company name + "00", with money i +
                    // 1, that is 1 to 21.
                    MELREVIO.Tests.ServerCall.Sql("insert into t_h_unit_account (custom_acc, custom_type, business_type, business_detail, is_settle, money, time, hotel_code, creater)"
                        + " values (@p0, 0, 'YW-JS-GZ-DW', '单位挂账费用', 0, @p1, now(), @p2, 'System')", name + "00", i + 1, user._hotel_code);
                }

                var main = Unposted<CustomerManagement.ViewModel.UnitMainViewModel>();
                // The main list is searched by spell, while the account list below is searched by
                // name.
                main._unit_name = spell;
                main.pageindex = 2;
                main.pagesize = global::Common.Constants.Pagesize;
                // Setting IsBusy starts the load, and Loaded then waits for it to finish.
                main.IsBusy = true;
                Loaded(() => main.IsBusy);
                // Page 2 holds only the 21st company, "…20", while the total still counts all 21.
                Assert.Equal(name + "20", Assert.Single(main._ProtocolUnitList)._uProtocolUnit._name);
                Assert.Equal(21, main.Page.PageUtil._totalCount);

                var account = new CustomerManagement.ViewModel.UnitAccountPrcessViewModel(null, null);
                // Waits for the load the constructor starts, so it cannot overwrite the results of
                // the filter set next.
                Idle(account);
                account._unit_name = name;
                account.Refresh(2, global::Common.Constants.Pagesize);
                Idle(account);
                Assert.Equal(name + "20", Assert.Single(account._UnitAcccountList)._unit_name);
                Assert.Equal(21, account.UnitAccountPage.PageUtil._totalCount);

                // RefreshUnSettled reads the page from pageIndex, so it must be set before the
                // call.
                account.pageIndex = 2;
                account.RefreshUnSettled(CompanyRow(user, new TUProtocolUnit { _name = name + "00", _archives_no = name + "00" }));
                // Page 2 has the one remaining charge, whose money is 1.
                Assert.Equal(1m, Assert.Single(account.UnSettledMediAccountListPage.List)._UnitAccount._money);
                Assert.Equal(21, account.UnSettledMediAccountListPage.PageUtil._totalCount);
                // Unregistering keeps this view model from receiving messages sent by later tests.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(account);
            }
            finally
            {
                // The cleanup runs even when an assertion fails and removes every row whose key
                // starts with the name, both charges and companies.
                MELREVIO.Tests.ServerCall.Sql("delete from t_h_unit_account where custom_acc like @p0", name + "%");
                MELREVIO.Tests.ServerCall.Sql("delete from t_u_protocol_unit where name like @p0", name + "%");
            }
        }

        /// <summary>
        /// 单位账务's 未结账务 tab (UnitAccountPrcessViewModel.RefreshUnSettled) on a charge booked by a user no longer on file:
        /// the charge is listed, its creator shown as the id it was booked with.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OpenChargeBookedByARemovedUserIsListed()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            Charge(user, unit._archives_no, 0, 120m, "YW-JS-GZ-DW");
            string removed = Unique("离职");
            // The creator of every entry of this company is overwritten with an id that belongs to
            // no user.
            MELREVIO.Tests.ServerCall.Sql("update t_h_unit_account set creater = @p0 where custom_acc = @p1", removed, unit._archives_no);

            var account = new CustomerManagement.ViewModel.UnitAccountPrcessViewModel(null, null);
            Idle(account);
            // The unsettled list is read from the first page.
            account.pageIndex = 1;
            account.RefreshUnSettled(CompanyRow(user, unit));
            var entry = Assert.Single(account.UnSettledMediAccountListPage.List)._UnitAccount;
            Assert.Equal(120m, entry._money);
            // The creator comes back as the raw id written above.
            Assert.Equal(removed, entry._creater);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(account);
        }

        /// <summary>
        /// 中介管理 (IntermediaryView) and 中介账务 (IntermediarAccountProcessView) past their first page: each pager's page 2 lists
        /// the 21st agency of the name typed in (IntermediaryViewModel's pageindex, then the load its Refresh starts;
        /// IntermediarAccountProcessViewModel.Refresh(2, …)) and an agency's open charge after its first 20 (未结账务: RefreshUnSettled on page 2).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void AgenciesAndTheirChargesAreListedPastTheFirstPage()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            string name = Unique("翻页中介");
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    // All 21 agencies share one name and differ by code, name + 00 to 20, so the
                    // name search matches them all.
                    MELREVIO.Tests.ServerCall.Sql("insert into t_u_medi (medi_name, medi_code, hotel_code, is_disable) values (@p0, @p1, @p2, 0)", name, name + i.ToString("D2"), user._hotel_code);
                    // As with the companies, all 21 open charges sit on agency name + "00" with
                    // money 1 to 21.
                    MELREVIO.Tests.ServerCall.Sql("insert into t_h_unit_account (custom_acc, custom_type, business_type, business_detail, is_settle, money, time, hotel_code, creater)"
                        + " values (@p0, 1, 'YW-JS-GZ-ZJ', '中介挂账费用', 0, @p1, now(), @p2, 'System')", name + "00", i + 1, user._hotel_code);
                }

                // The 21st commissions by room rate (mode 1) with no ratio entered yet.
                MELREVIO.Tests.ServerCall.Sql("update t_u_medi set arch_mode = 1, ratio = '' where medi_code = @p0", name + "20");

                var main = Unposted<CustomerManagement.ViewModel.IntermediaryViewModel>();
                main._medi_name = name;
                main.pageindex = 2;
                main.pagesize = global::Common.Constants.Pagesize;
                main.IsBusy = true;
                Loaded(() => main.IsBusy);
                var row = Assert.Single(main._uMediaryList);
                Assert.Equal(name + "20", row._uMedi._medi_code);
                // With the empty ratio, both the ratio and back ratio of the row come out as 0.
                Assert.Equal(new[] { 0m, 0m }, new[] { row._ratio, row._back_ratio });
                Assert.Equal(21, main.Page.PageUtil._totalCount);
                // The same agency with no commission (mode 0) and still no ratio.
                MELREVIO.Tests.ServerCall.Sql("update t_u_medi set arch_mode = 0 where medi_code = @p0", name + "20");
                // Setting IsBusy again reloads the same page after the mode change.
                main.IsBusy = true;
                Loaded(() => main.IsBusy);
                Assert.Equal(0m, Assert.Single(main._uMediaryList)._back_ratio);

                // The object initializer sets the name after the constructor has run.
                var account = new CustomerManagement.ViewModel.IntermediarAccountProcessViewModel(null, null) { _medi_name = name };
                account.Refresh(2, global::Common.Constants.Pagesize);
                Assert.Equal(name + "20", Assert.Single(account._UnitAcccountList)._medi_code);
                Assert.Equal(21, account.UnitAccountPage.PageUtil._totalCount);

                // Unlike the company view model, this one takes the page and size as arguments
                // instead of a pageIndex field.
                account.RefreshUnSettled(AgencyAccountRow(new TUMedi { _medi_name = name, _medi_code = name + "00" }), 2, global::Common.Constants.Pagesize);
                Assert.Equal(1m, Assert.Single(account.UnSettledMediAccountListPage.List)._UnitAccount._money);
                Assert.Equal(21, account.UnSettledMediAccountListPage.PageUtil._totalCount);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(account);
            }
            finally
            {
                MELREVIO.Tests.ServerCall.Sql("delete from t_h_unit_account where custom_acc like @p0", name + "%");
                // Agencies are removed by their shared exact name; the charges were already
                // removed by the code prefix.
                MELREVIO.Tests.ServerCall.Sql("delete from t_u_medi where medi_name = @p0", name);
            }
        }

        /// <summary>IntermediarAccountProcessViewModel.Refresh: the agency's account row, which the settle window is opened with.</summary>
        private static Model.HotelModels.UnitAccountModel AgencyAccountRow(TUMedi medi)
        {
            // An empty _type_code is sent with the name, first page of 20; Single then picks the
            // agency by its code.
            return UserConnect.QuerUMediAccountPage(new TUMedi { _medi_name = medi._medi_name, _type_code = string.Empty }, new PageUtil { _pageIndex = 1, _pagesize = 20 })
                .List.Single(x => x._medi_code == medi._medi_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AgencyBillIsSettledFromItsAdvancePayment()
        {
            var user = SignIn();
            var medi = NewAgency(user);
            var row = AgencyAccountRow(medi);
            // The agency's account row carries custom type 1, which sends Advance down its agency
            // branch.
            Assert.Equal(1, row._custom_type);
            Advance(user, medi._medi_code, row._custom_type, 500m);
            Charge(user, medi._medi_code, 1, 300m, "YW-JS-GZ-ZJ");
            // The account row is read again so it shows the 500 just paid in.
            Assert.Equal(500m, AgencyAccountRow(medi)._yskye);

            Assert.StartsWith(Success, SettleFromAdvance(user, medi._medi_code, row._custom_type, 300m));

            // 500 less the 300 paid leaves 200 on the agency query.
            Assert.Equal(200m, PrepaidBalance(medi._medi_code, 1));
            // The balance stored on the agency record also ends at 200.
            Assert.Equal(200m, UserConnect.SearchUMedi(new TUMedi { _medi_code = medi._medi_code }).Single()._balance);
        }

        /// <summary>OTAAccountClearingVm.Save in invoice mode: the channel's open charges against a cash receipt (custom type 3).</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OtaBillIsSettledWithCash()
        {
            var user = SignIn();
            var medi = NewAgency(user);
            Charge(user, medi._medi_code, 1, 150m, "YW-JS-GZ-ZJ");
            var open = HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = medi._medi_code, _hotel_code = user._hotel_code, _is_settle = 0, _business_type = "YW-JS-GZ-ZJ" });
            // The charge was booked with custom type 1, but the receipt line carries custom type
            // 3.
            var receipt = new THUnitAccount
            {
                _custom_acc = medi._medi_code,
                _custom_type = 3,
                _business_type = "YW-DWJS-SK-XJ",
                _business_detail = "现金结算",
                _money = 150m,
                _creater = user._user_id,
                _class_no = HotelConnect.SearchHShiftNo()
            };

            Assert.StartsWith(Success, HotelConnect.AccountsClear(open.Select(x => x._UnitAccount).ToList(), new List<THUnitAccount> { receipt }));

            // No open YW-JS-GZ-ZJ entry is left on the agency after the 150 cash receipt.
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = medi._medi_code, _is_settle = 0, _business_type = "YW-JS-GZ-ZJ", _hotel_code = user._hotel_code }));
        }

        /// <summary>ReceiptWindow OK on 收款 (cash): its line goes back to the settling screen as "收款Model".</summary>
        private static void Receive(decimal money)
        {
            // The cash rebate code, YW-DWJS-SK-XJ, becomes the business type of the receipt line.
            var rebate = new CustomerManagement.Bussiness.RebateModel { _RebateCode = "YW-DWJS-SK-XJ", _RebateDetial = "单位结算-现金", _RebateTitle = "现金" };
            var line = new CustomerManagement.Bussiness.ReceivablesModel
            {
                UnitAccount = new THUnitAccount { _business_type = rebate._RebateCode, _business_detail = rebate._RebateDetial, _money = money, _card_no = "", _settle_time = DateTime.Now },
                _Rebate = rebate,
                _Money = money,
                _CardNo = ""
            };
            // The message goes to every recipient registered on Messenger.Default for this message
            // type, so each live settling view model can take the line; that is why tests
            // unregister view models they are done with.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage<CustomerManagement.Bussiness.ReceivablesModel>(line, "收款Model"));
        }

        /// <summary>
        /// A settling screen's view model. Its GetAccount names the window (AccountClearing) in the "IsCheck" message, so Mono
        /// fails the first compile of it on the missing WPF (and builds it the next time): compiled once on a blank one.
        /// </summary>
        private static T Open<T>(Func<T> open)
        {
            // Record.Exception swallows whatever the call on the blank instance throws, so only
            // the real construction below can fail the test.
            Record.Exception(() => typeof(T).GetMethod("GetAccount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T)), null));
            return open();
        }

        /// <summary>
        /// 结算 once 差额 is 0 (Save itself names the print renderer, which does not load under Mono): its calls, with the
        /// screen's receipt lines (SettlementList) and the ticked entries to AccountsClear, or the lines to SaveUnitAccountSet(…, 1) for a book.
        /// </summary>
        private static string Settle(object vm, IEnumerable<CustomerManagement.Bussiness.AClearingModel> entries, bool book = false)
        {
            // Unregistering first means later Receive calls no longer add lines to this view
            // model.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(vm);
            // SettlementList is private, so it is invoked by reflection to get the receipt lines
            // the screen would save.
            var lines = (List<THUnitAccount>)vm.GetType().GetMethod("SettlementList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(vm, null);
            // A book is saved with flag 1 from the lines alone; otherwise only the ticked entries
            // are cleared against those lines.
            return book ? HotelConnect.SaveUnitAccountSet(lines.ToArray(), 1) : HotelConnect.AccountsClear(entries.Where(x => x._IsChecked).Select(x => x._UnitAccount).ToList(), lines);
        }

        /// <summary>
        /// 挂账结算 (AccountClearingVM) of a company: ticked entries and cash lines keep 笔数/金额/差额 (Save refuses "所选账务未平"
        /// while 差额 is not 0); then the book it made, picked through 选择账簿 and paid in full, is settled.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CompanySettlementKeepsItsTotalsAndSettlesWhenEven()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            // 180.50 + 219.50 = 400, so the totals below are whole numbers.
            Charge(user, unit._archives_no, 0, 180.50m, "YW-JS-GZ-DW");
            Charge(user, unit._archives_no, 0, 219.50m, "YW-JS-GZ-DW");
            var row = CompanyRow(user, unit);

            var vm = Open(() => new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook()));
            vm._UnitAccountList.ToList().ForEach(x => x._IsChecked = true);
            // Two ticked entries totalling 400 with no receipt yet give 差额 = 0 - 400 = -400.
            Assert.Equal(new[] { 2m, 400m, -400m }, new[] { vm._AccountCount, vm._AccountSum, vm._Mean });
            Receive(300m);
            // 300 received against 400 leaves 差额 at -100.
            Assert.Equal(-100m, vm._Mean);
            Receive(100m);
            // A further 100 brings 差额 to 0, the only state in which Save would settle.
            Assert.Equal(0m, vm._Mean);
            Assert.StartsWith(Success, Settle(vm, vm._UnitAccountList));
            // No business-type filter, so this checks that no open entry of any kind is left on
            // the company.
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _is_settle = 0, _hotel_code = user._hotel_code }));

            // 账簿账务, then SelectAccSetCom once AccountBook closes on the company's book; the window ticks a book's entries.
            var set = new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook()) { InvoiceType = (int)CustomerManagement.Bussiness.InvoiceMode.AccountSet };
            // AccountBookVM is given the archive number, the name and a label; Single expects only
            // the book made by the settlement above.
            set.AccSet = new CustomerManagement.ViewModel.AccountBookVM(new List<string> { unit._archives_no, unit._name, "单位名称：" }).AccountBookList.Single();
            // The command loads the chosen book's entries into _UnitAccountList.
            set.InvoiceTypeCommand.Execute(null);
            // The totals are set by hand from the book: count from its entries, sum from GuaMoeny,
            // and 差额 as the negative sum.
            set._AccountCount = set._UnitAccountList.Count;
            set._AccountSum = Convert.ToDecimal(set.AccSet.GuaMoeny);
            set._Mean = -set._AccountSum;
            set._UnitAccountList.ToList().ForEach(x => x._IsChecked = true);
            Assert.Equal(new[] { 2m, 400m, -400m }, new[] { set._AccountCount, set._AccountSum, set._Mean });
            // 400 received against the book's 400 brings 差额 to 0.
            Receive(400m);
            Assert.Equal(0m, set._Mean);
            // Passing true saves the lines to the book through SaveUnitAccountSet with flag 1.
            Assert.StartsWith(Success, Settle(set, set._UnitAccountList, true));
        }

        /// <summary>The same for an agency (AccountClearingVM on its medi code) and for an OTA (OTAAccountClearingVm on an agency's row).</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void AgencyAndOtaSettlementsKeepTheirTotals()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var agency = NewAgency(user);
            // A second plain agency is used as the OTA customer.
            var ota = NewAgency(user);
            Charge(user, agency._medi_code, 1, 150m, "YW-JS-GZ-ZJ");
            Charge(user, ota._medi_code, 1, 90m, "YW-JS-GZ-ZJ");

            var vm = Open(() => new CustomerManagement.ViewModel.AccountClearingVM(AgencyAccountRow(agency), new THAccountBook()));
            vm._UnitAccountList.ToList().ForEach(x => x._IsChecked = true);
            // One ticked entry of 150 gives count 1, sum 150 and 差额 -150.
            Assert.Equal(new[] { 1m, 150m, -150m }, new[] { vm._AccountCount, vm._AccountSum, vm._Mean });
            Receive(150m);
            Assert.StartsWith(Success, Settle(vm, vm._UnitAccountList));

            // The OTA settling view model is opened on an agency's account row.
            var otaVm = Open(() => new CustomerManagement.ViewModel.OTAAccountClearingVm(AgencyAccountRow(ota), new THAccountBook()));
            otaVm._UnitAccountList.ToList().ForEach(x => x._IsChecked = true);
            // The OTA screen keeps the same totals: 1, 90 and -90.
            Assert.Equal(new[] { 1m, 90m, -90m }, new[] { otaVm._AccountCount, otaVm._AccountSum, otaVm._Mean });
            Receive(90m);
            Assert.Equal(0m, otaVm._Mean);
            Assert.StartsWith(Success, Settle(otaVm, otaVm._UnitAccountList));

            // Both customers are left with no open entry of any kind.
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = agency._medi_code, _is_settle = 0, _hotel_code = user._hotel_code }));
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = ota._medi_code, _is_settle = 0, _hotel_code = user._hotel_code }));
        }

        /// <summary>
        /// A book's 核对金额 (AccountBookVM) follows its lines' cash codes: 400 from 结算账务, then in 账簿账务 a 保存收款 of 100, which closes
        /// the window (the saved line is left there without its id), and, in the window opened again on the book (the line listed
        /// with its id), a cash refund of 30 (RefundManageVm "3", its line added as ExecRefundCommand adds it), saved alone.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void BookCheckMoneyCountsItsReceiptsLessRefunds()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            // A single 400 charge, settled in full below, creates the book whose 核对金额 is followed.
            Charge(user, unit._archives_no, 0, 400m, "YW-JS-GZ-DW");
            var row = CompanyRow(user, unit);
            var vm = Open(() => new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook()));
            vm._UnitAccountList.ToList().ForEach(x => x._IsChecked = true);
            Receive(400m);
            Assert.StartsWith(Success, Settle(vm, vm._UnitAccountList));
            // Each call builds a fresh AccountBookVM, so it reads the book as it stands on the
            // server at that moment.
            Func<THAccountBook> book = () => new CustomerManagement.ViewModel.AccountBookVM(new List<string> { unit._archives_no, unit._name, "单位名称：" }).AccountBookList.Single();
            Assert.Equal(400m, book().CheckMoney);

            // Each call opens a new settling window in book mode, with the book read fresh and its
            // entries loaded.
            Func<CustomerManagement.ViewModel.AccountClearingVM> open = () =>
            {
                var window = new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook()) { InvoiceType = (int)CustomerManagement.Bussiness.InvoiceMode.AccountSet };
                window.AccSet = book();
                window.InvoiceTypeCommand.Execute(null);
                return window;
            };
            var set = open();
            // SaveAddAccount's call (its message box does not load under Mono): the screen's lines to SaveUnitAccountSet(…, 0).
            Func<string> saveAdd = () => HotelConnect.SaveUnitAccountSet(((List<THUnitAccount>)set.GetType().GetMethod("SettlementList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(set, null)).ToArray(), 0);
            Receive(100m);
            // Saving with flag 0 adds the window's receipt lines to the book.
            Assert.Equal(Success, saveAdd());
            // 400 settled plus the 100 received gives 500.
            Assert.Equal(500m, book().CheckMoney);
            // The saved line in this window still has a null id.
            Assert.Null(set._ReceivablesList.Single(r => r._Money == 100m).UnitAccount._id);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(set);

            set = open();
            // Opened again, the window lists the 100 line with the id it was saved under.
            Assert.NotNull(set._ReceivablesList.Single(r => r._Money == 100m).UnitAccount._id);
            // The refund order carries the window's _Mean, 500 in cash, the book code as
            // _medi_code and the company's archive number.
            var order = new Model.UserModels.AccountsOrder { Ye = set._Mean, Xj = 500m, Yhk = 0, WxPAY = 0, ZfbPay = 0, _medi_code = set.AccSet.AccountBookCode, CustomAccNo = unit._archives_no, _hotelcode = user._hotel_code };
            var refund = new Reception.ViewModel.RefundManageVm(order, new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.Accounts>(), "3") { RefundMoney = 30m };
            // SaveAccounts must succeed for the refund line to be built.
            Assert.True(refund.SaveAccounts());
            var line = refund.UnitAddAccountsList.First();
            // The refund line goes into the window's receipt list with its own business type and
            // detail, and its money as the amount.
            set._ReceivablesList.Add(new CustomerManagement.Bussiness.ReceivablesModel { UnitAccount = line, _Rebate = new CustomerManagement.Bussiness.RebateModel { _RebateCode = line._business_type, _RebateTitle = line._business_detail }, _Money = line._money.Value });
            Assert.Equal(Success, saveAdd());
            // 500 less the 30 refunded gives 470.
            Assert.Equal(470m, book().CheckMoney);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(set);
        }

        /// <summary>
        /// A company settlement window closed (its close handler unregisters the window and its view model) takes no receipt of
        /// the next one: cash 100 then 50 make one line of 150 there.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ClosedSettlementWindowTakesNoMoreReceipts()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            Charge(user, unit._archives_no, 0, 150m, "YW-JS-GZ-DW");
            var row = CompanyRow(user, unit);
            // The window is opened through Open and then unregistered, as its close handler would
            // do.
            var closed = Open(() => new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook()));
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(closed);
            // Created directly, because Open has already been through the first build.
            var vm = new CustomerManagement.ViewModel.AccountClearingVM(row, new THAccountBook());
            Receive(100m);
            Receive(50m);
            // Both receipts land in this one view model as a single line of 100 + 50 = 150, and
            // none goes to the closed window.
            Assert.Equal(150m, vm._ReceivablesList.Single()._Money);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(vm);
        }

        /// <summary>A sheet "单位" with the given rows, written to path as the importer reads it.</summary>
        private static void WriteSheet(string path, string[][] cells)
        {
            // XSSFWorkbook writes the xlsx format, matching the .xlsx paths the callers use.
            var book = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = book.CreateSheet("单位");
            for (int r = 0; r < cells.Length; r++)
            {
                // One sheet row per array, with every cell written as a string.
                var row = sheet.CreateRow(r);
                for (int c = 0; c < cells[r].Length; c++)
                {
                    row.CreateCell(c).SetCellValue(cells[r][c]);
                }
            }
            // File.Create replaces any existing file, and the using block closes the stream after
            // the write.
            using (var file = System.IO.File.Create(path))
            {
                book.Write(file);
            }
        }

        /// <summary>
        /// UnitMainViewModel.ImportExcelToUnit: the sheet read by the importer's reader, then per row the lookup by name
        /// and the new company with its credit limit ("无限制" is -1), contract end and validity ("是否有效" 0 disables).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CompaniesAreImportedFromAnExcelSheet()
        {
            var user = SignIn();
            string[] names = { Unique("导入甲"), Unique("导入乙") };
            // A file under the temp folder, named by Unique, for this run.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Unique("units") + ".xlsx");
            // The first row holds the column headers, and the importer's reader turns it into
            // column names.
            string[][] cells =
            {
                new[] { "单位名称", "负责人", "电话", "传真", "挂账上限", "协议终止日期", "是否有效" },
                new[] { names[0], "王五", "13800000001", "", "无限制", "2030-12-31", "1" },
                new[] { names[1], "赵六", "13800000002", "0571-1", "5000", "2031-06-30", "0" }
            };
            WriteSheet(path, cells);

            // The header row becomes the table's columns, so only the two data rows are counted.
            var table = global::Common.Utils.GetDataFromExcelToDataTableByCOM.ExcelToDateTable(path);
            Assert.Equal(2, table.Rows.Count);
            foreach (System.Data.DataRow row in table.Rows)
            {
                // Each name must not yet be on file, as the importer's lookup by name would
                // require.
                Assert.Empty(UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _name = row["单位名称"].ToString() }));
                string limit = row["挂账上限"].ToString();
                var unit = new TUProtocolUnit
                {
                    _name = row["单位名称"].ToString(),
                    _link_man = row["负责人"].ToString(),
                    _mobile = row["电话"].ToString(),
                    _fax = row["传真"].ToString(),
                    _attach_amount = limit == "不允许挂账" ? 0 : limit == "无限制" ? -1 : Convert.ToDecimal(limit),
                    _contract_begin = DateTime.Now,
                    _contract_end = Convert.ToDateTime(row["协议终止日期"]),
                    _is_disable = short.Parse(row["是否有效"].ToString()) == 0 ? 1 : 0,
                    _archives_no = Model.WareHouseConnect.GetSerialNo(global::Common.Constants.UNIT),
                    _creater = user._user_id
                };
                Assert.Equal(Success, UserConnect.UpdateorAddUProtocolUnit(unit, null));
            }

            var first = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _name = names[0] }).Single();
            Assert.Equal(-1m, first._attach_amount);
            Assert.Equal(0, first._is_disable);
            // Only the date part is compared, since the parsed cell may carry a time.
            Assert.Equal(new DateTime(2030, 12, 31), first._contract_end.Value.Date);
            var second = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _name = names[1] }).Single();
            Assert.Equal(5000m, second._attach_amount);
            Assert.Equal(1, second._is_disable);
        }

        /// <summary>
        /// UnitMainViewModel.ImportExcelToUnit itself on a sheet of one company whose 协议终止日期 and 是否有效 cells are empty:
        /// the company is saved (open-ended, and disabled as 是否有效 0 would make it).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OneCompanySheetWithEmptyCellsIsImported()
        {
            SignIn();
            string name = Unique("导入丙");
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Unique("unit") + ".xlsx");
            string[][] cells =
            {
                new[] { "单位名称", "负责人", "电话", "传真", "挂账上限", "协议终止日期", "是否有效" },
                new[] { name, "钱七", "13800000003", "", "不允许挂账", "", "" }
            };
            WriteSheet(path, cells);

            // The view model is made without its constructor, so no list load starts;
            // ImportExcelToUnit runs on its own.
            var main = Unposted<CustomerManagement.ViewModel.UnitMainViewModel>();
            Assert.True(main.ImportExcelToUnit(path));
            var unit = Assert.Single(UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _name = name }));
            // "不允许挂账" is stored as a limit of 0.
            Assert.Equal(0m, unit._attach_amount);
            // The empty 协议终止日期 cell leaves no contract end.
            Assert.Null(unit._contract_end);
            // The empty 是否有效 cell ends with the company disabled.
            Assert.Equal(1, unit._is_disable);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InvoiceIsRecordedAndDeletedOnAnEntry()
        {
            var user = SignIn();
            var unit = NewCompany(user);
            Charge(user, unit._archives_no, 0, 80m);
            // The company has only the one charge, so Single gives its entry and the entry's
            // server id.
            var entry = HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _hotel_code = user._hotel_code }).Single()._UnitAccount;

            // BeInvoicedVm.SaveHInvoiceRecords, then Refresh.
            Assert.True(HotelConnect.SaveHInvoiceRecords(new THInvoiceRecords
            {
                _order_no = entry._id.ToString(),
                _room_no = "",
                _consume_amount = 80m,
                _invoice_no = Unique("FP"),
                _invoice_type = "单位结算",
                _invoice_amount = 80m,
                _invoice_tax = 0m,
                _invoice_operator = user._name,
                _invoice_datetime = DateTime.Now
            }));
            // The invoice is tied to the entry by the entry id written as text in _order_no, and
            // searched back the same way.
            var record = Assert.Single(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = entry._id.ToString() }).List);
            Assert.Equal(80m, record._invoice_amount);

            // Deleting is done with the record as read back from the server.
            Assert.True(HotelConnect.DeleteHInvoiceRecords(record));
            Assert.Empty(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = entry._id.ToString() }).List);
        }

        private static void Idle(global::Common.ViewModelBase.BaseViewModel vm)
        {
            // The same 30-second polling as Loaded, but on the base view model's IsBusy.
            for (int i = 0; i < 300 && vm.IsBusy; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
        }

        /// <summary>The view model's 查询 (QueryCommand) on a receipt kind and method, once it is idle; its rows.</summary>
        private static List<THUnitAccount> Receipts(global::Common.ViewModelBase.BaseViewModel vm, string kind, string method)
        {
            // dynamic lets one helper set the same-named members on either query view model.
            dynamic screen = vm;
            // Waits for any load already running, so it cannot overwrite the results of the query
            // started below.
            Idle(vm);
            screen.SelectedReceivablesType = kind;
            screen.SelectedPaymentType = method;
            screen.QueryCommand.Execute();
            Idle(vm);
            // ReceivablesModel is cast to a page of entries, and only that page's rows are
            // returned.
            return ((Model.UserModels.DataPage<THUnitAccount>)screen.ReceivablesModel).List.ToList();
        }

        /// <summary>
        /// 单位应收查询 (the company typed in) and 中介应收查询 (the agency picked) on a settlement receipt of 400 in cash
        /// (AccountClearingVM.Save) and an advance receipt of 500 by bank card of each customer: each kind and method, with its name.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ReceiptQueriesListEachKindAndMethodWithTheCustomersName()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var user = (THUser)global::Common.User.GetUser();
            var unit = NewCompany(user);
            var agency = NewAgency(user);
            // A second company is included only to have another company's receipts in the data;
            // the company query must still return only the named one.
            foreach (var customer in new[] { Tuple.Create(unit._archives_no, 0), Tuple.Create(NewCompany(user)._archives_no, 0), Tuple.Create(agency._medi_code, 1) })
            {
                // Each customer gets a 400 charge of its own kind, which is then settled with 400
                // in cash.
                Charge(user, customer.Item1, customer.Item2, 400m, customer.Item2 == 0 ? "YW-JS-GZ-DW" : "YW-JS-GZ-ZJ");
                var open = HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = customer.Item1, _is_settle = 0, _hotel_code = user._hotel_code }).Select(x => x._UnitAccount).ToList();
                var receipt = new THUnitAccount
                {
                    _business_type = "YW-DWJS-SK-XJ", _business_detail = "单位结算-现金", _money = 400m, _custom_acc = customer.Item1, _custom_type = customer.Item2,
                    _creater = user._user_id, _class_no = HotelConnect.SearchHShiftNo(), _hotel_code = user._hotel_code
                };
                Assert.StartsWith(Success, HotelConnect.AccountsClear(open, new List<THUnitAccount> { receipt }));
                // Each customer then gets a 500 advance paid by bank card, YW-DWYSK-YHK.
                Advance(user, customer.Item1, customer.Item2, 500m, "YW-DWYSK-YHK");
            }

            var company = new CustomerManagement.ViewModel.UnitReceivablesQueryViewModel { UnitName = unit._name };
            var medi = new CustomerManagement.ViewModel.IntermediarReceivablesQueryViewModel { BillIntermediaryCondition = agency };
            // The agency query is run twice before the checked queries, and their rows are not
            // asserted.
            Receipts(medi, "全部", "全部");
            Receipts(medi, "全部", "全部");
            // The expected sums: everything is 400 + 500 = 900, cash settlement 400, advances by
            // card 500, and advances by any method 500.
            foreach (var choice in new[] { Tuple.Create("全部", "全部", 900m), Tuple.Create("结算", "现金", 400m), Tuple.Create("预收款", "银行卡", 500m), Tuple.Create("预收款", "全部", 500m) })
            {
                var rows = Receipts(company, choice.Item1, choice.Item2);
                Assert.Equal(choice.Item3, rows.Sum(x => x._money));
                // Every row returned carries the customer's own name, the company here and the
                // agency below.
                Assert.All(rows, x => Assert.Equal(unit._name, x._custom_name));
                rows = Receipts(medi, choice.Item1, choice.Item2);
                Assert.Equal(choice.Item3, rows.Sum(x => x._money));
                Assert.All(rows, x => Assert.Equal(agency._medi_name, x._custom_name));
            }
        }
    }
}
