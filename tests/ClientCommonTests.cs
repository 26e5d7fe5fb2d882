using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.CommBusiness;
using GalaSoft.MvvmLight.Messaging;
using MELREVIO.Server.DataAccess;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The shared client services (Common): the pickers' and price helpers' server calls as the code makes them, and the
    /// event-price rules they rest on.
    /// </summary>
    public class ClientCommonTests
    {
        private static THEventMain Event(string code, string roomType, params THEventTarget[] targets)
        {
            return new THEventMain
            {
                _event_code = code,
                thEventRoomPrice = new List<THEventRoomPrice> { new THEventRoomPrice { _room_type_code = roomType } },
                htEventTarget = targets.ToList()
            };
        }

        /// <summary>
        /// Pagers whose view sets no TotalCount (早餐券, 停车, 预订, 会员, 在住订单 and 选择客源) count by DataPager's own binding, on
        /// their view model's Page: 会员管理 (MainMember.xaml) searched by a member's card (MainMemberViewModel) shows that one member.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PagerWithoutItsOwnTotalCountsItsViewModelsPage()
        {
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "Client", "Common"))) dir = dir.Parent;
            Func<string, string> read = file => System.IO.File.ReadAllText(System.IO.Path.Combine(dir.FullName, file));
            string[] path = System.Text.RegularExpressions.Regex.Match(read("Client/Common/Control/DataPager.cs"), "SetBinding\\(TotalCountProperty, \"([\\w.]+)\"\\)").Groups[1].Value.Split('.');
            var views = new Dictionary<string, Type>
            {
                { "Client/CheckIn/View/BreakfastManagement.xaml", typeof(CheckIn.ViewModel.BreakfastManagementVM) },
                { "Client/CheckIn/View/ParkingManagement.xaml", typeof(CheckIn.ViewModel.ParkingManagementVM) },
                { "Client/CheckIn/ChildWindow/OrderRoom.xaml", typeof(CheckIn.ViewModel.OrderRoomVM) },
                { "Client/CheckIn/ChildWindow/SelectKY.xaml", typeof(CheckIn.ViewModel.SelectKyViewMode) },
                { "Client/DestineManagement/View/DestineManagementView.xaml", typeof(DestineManagement.ViewModel.DestineManagementViewModel) },
                { "Client/MemberManagement/View/MainMember.xaml", typeof(MemberManagement.ViewModel.MainMemberViewModel) }
            };
            foreach (var view in views)
            {
                Assert.DoesNotMatch("<control:DataPager[^>]*TotalCount", read(view.Key));
                Assert.Equal(typeof(int), path.Aggregate(view.Value, (type, name) => type.GetProperty(name).PropertyType));
            }

            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            var member = ClientMemberManagementTests.Register((THUser)global::Common.User.GetUser(), "123456");
            var vm = new MemberManagement.ViewModel.MainMemberViewModel { SearchText = member._card_no };
            vm.ExcuteSearchCommand();
            Assert.Equal(1, path.Aggregate((object)vm, (item, name) => item.GetType().GetProperty(name).GetValue(item)));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void HotelPickerPagesTheHotels()
        {
            var user = SignIn();

            // SelectHotelVm: the first page of hotels.
            var page = new Model.UserService.PageUtil { _pageIndex = 1, _pagesize = 20 };
            var hotels = HotelConnect.SearchHHotelPage(new THHotel(), ref page);

            Assert.Contains(hotels, h => h._hotel_code == user._hotel_code);
            Assert.True(page._totalCount >= hotels.Count);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void EventPriceHelperLoadsTodaysRoomPriceEvents()
        {
            SignIn();

            // ChangeEventRoomPriceVm: CommEventMain.GetInUseEventMain for the stay's day.
            var events = new CommEventMain();
            events.GetInUseEventMain(DateTime.Today);

            Assert.All(events.EVENT_MAIN_LIST, e =>
            {
                Assert.True(e._start_date == null || e._start_date.Value.Date <= DateTime.Today);
                Assert.True(e._end_date == null || e._end_date.Value.Date >= DateTime.Today);
            });
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderPickerFindsNoOrderForAnUnknownRoom()
        {
            SignIn();

            // SelectOrderModel: the orders of the room typed in.
            Assert.Empty(UserConnect.QueryUOrder(new Model.UserService.TUOrder { _room_no = "NO" + DateTime.Now.Ticks }));
        }

        /// <summary>
        /// 选择单位 (SelectDWVm.Refresh): the picker's query as it sends
        /// it, the typed text as _spell with the time and the operator's own hotel, on opening and with part of a spelling typed in.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CompanyPickerListsTheCompaniesAndFindsOneByPartOfItsSpelling()
        {
            var user = SignIn();
            var unit = ClientCustomerManagementTests.NewCompany(user);
            Func<string, List<Model.UserService.TUProtocolUnit>> picker = text => UserConnect.SearchUProtocolUnitPageByguestsource(
                new Model.UserService.TUProtocolUnit { _spell = text, _is_disable = 0, _create_time = DateTime.Now, _current_code = user._hotel_code },
                new Model.UserService.PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize }, true).List.ToList();

            Assert.NotEmpty(picker(null));
            string part = unit._spell.Substring(2);
            var found = picker(part);
            Assert.Contains(found, u => u._archives_no == unit._archives_no);
            Assert.All(found, u => Assert.Contains(part, u._spell));
        }

        /// <summary>
        /// 选择中介 as 挂账 opens it (GuaWindow.BtnSelect_Click: SelectZJVm, GuestState state 3), the name typed in and 搜索: enabled
        /// agencies "未超过合同期限" (_contract_end now) are listed, one whose contract ends next year with its type and one with no
        /// contract end saved without a type (the agency window's '') with its type blank; one whose contract ended yesterday is
        /// not. The typeless one picked is the account GuaVM.Changed charges.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void AgencyPickerListsTheAgenciesWhoseContractHasNotEnded()
        {
            var user = SignIn();
            string name = Unique("中介");
            var codes = new DateTime?[] { DateTime.Today.AddYears(1), null, DateTime.Today.AddDays(-1) }.Select(end =>
            {
                var medi = new Model.UserService.TUMedi
                {
                    _medi_name = name + (end == null ? "无" : end.Value.ToString("yyyyMMdd")), _medi_code = Model.WareHouseConnect.GetSerialNo("MEDI"), _type_code = end == null ? "" : "MEDI-LXS",
                    _arch_mode = 1, _ratio = "10|5", _attach_amount = -1, _is_disable = 0, _contract_end = end, _hotel_code = user._hotel_code
                };
                Assert.Equal(Constants.SUCCESS, UserConnect.UpdateorAddUMedi(medi, new List<TUMedRakeBack>()));
                return medi._medi_code;
            }).ToList();

            var picker = new global::Common.CommonViewModel.SelectZJVm(new Model.UserModels.GuestState { State = 3 }) { SearchText = name };
            picker.SearchCommand.Execute(null);

            Assert.Equal(codes.Take(2), picker.CustomerObc.Select(m => m.CustomerCode));
            Assert.Equal(new[] { "旅行社", null }, picker.CustomerObc.Select(m => m.MediType));
            var gua = new Reception.ViewModel.GuaVM(new Model.UserModels.AccountsOrder(), new THAccounts(), new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.Accounts>()) { IsUnit = false, IsMedi = true };
            gua.SelectCustomer = picker.CustomerObc[1];
            gua.Changed();
            Assert.Equal(codes[1], gua.AddHAccounts._custom_acc_no);
        }

        [Fact]
        public void EventsForAllCustomersOrTheChosenOneApplyToTheRoomType()
        {
            var events = new CommEventMain();
            events.EVENT_MAIN_LIST = new List<THEventMain>
            {
                Event("ALL", "RT1", new THEventTarget { _target_type = 7 }),
                Event("UNIT", "RT1", new THEventTarget { _target_type = 2, _target_code = "U1" }),
                Event("OTHER", "RT2", new THEventTarget { _target_type = 7 })
            };

            Assert.Equal(new[] { "ALL", "UNIT" }, events.GetEventMain("RT1", "2", "U1").Select(e => e._event_code));
            Assert.Equal(new[] { "ALL" }, events.GetEventMain("RT1", "2", "U2").Select(e => e._event_code));
            Assert.Empty(events.GetEventMain("RT3", "2", "U1"));
        }

        /// <summary>A room-state change is announced the way the room-status boards listen for it: "刷新房态" with the room codes.</summary>
        [Fact]
        public void RoomStateChangesReachTheBoardsRefresh()
        {
            var recipient = new object();
            string codes = null;
            Messenger.Default.Register<NotificationMessage<string>>(recipient, nm =>
            {
                if (nm.Notification == "刷新房态")
                    codes = ((GenericMessage<string>)nm).Content;
            });
            try
            {
                global::Common.MessageEx.RefreshRoomStateEx(new List<string> { "R101", "R102" });
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
            }

            Assert.Equal("R101,R102", codes);
        }

        /// <summary>What the check-in window reads as it opens, on the seed: the early-morning time (Single), the first
        /// certificate type (index "0", kept in the guest's cert_type) and the first team payment plan.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CheckInWindowFindsItsSettingsOnAFreshInstall()
        {
            var user = SignIn();

            // CheckInNewVM.CommonInit
            string early = HotelConnect.SearchHSysConstant(new THSysConstant { _hotel_code = user._hotel_code, _code = "C-LCRZ" }).Single()._first_value;
            Assert.Equal(TimeSpan.Parse(early), DateTime.Parse(DateTime.Today.ToShortDateString() + " " + early).TimeOfDay);
            var certs = HotelConnect.SearchHSysConstant(new THSysConstant { _type = Constants.ZJ });
            Assert.Equal("0", certs[0]._second_value);
            Assert.Equal("身份证", certs[0]._name);
            Assert.False(string.IsNullOrEmpty(CommonFun.GetTeamMaleTemplate()[0]._code));
        }

        /// <summary>The constants other screens read at once as they open (First, int.Parse, ._first_value), on the seed.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ScreensFindTheConstantsTheyReadOnOpening()
        {
            var user = SignIn();

            // DestineManagementView: the auto-cancel minutes; MemberRechargeViewModel and BreakfastManagementVM: print switches
            int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _name = "客房预订自动取消" }).First()._first_value);
            Assert.NotNull(HotelConnect.SearchHSysConstant(new THSysConstant { _code = "P-SK" }).First());
            Assert.Equal("1", HotelConnect.SearchHSysConstant(new THSysConstant { _code = "P-ZCJ", _hotel_code = user._hotel_code }).FirstOrDefault()._first_value);
            // ShiftNewVM, MainMember, ChangeRoomViewModel
            Assert.InRange(int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C_MS" }).First()._first_value), 1, 3);
            Assert.NotNull(HotelConnect.LS_SearchHSysConstant(new THSysConstant { _code = Constants.HYEXACTCX }).FirstOrDefault()._first_value);
            int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _name = "脏房是否允许入住" }).First()._first_value);
            int.Parse(HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C_QFK" }).First()._first_value);
            // RoomStateViewmodel: the four state rows by index and the colours by state; the intermediary lists' first entry
            var states = HotelConnect.SearchHSysConstant(new THSysConstant { _type = "2" });
            Assert.Equal(4, states.Count);
            Assert.All(new[] { "VC", "OC", "OO" }, code => Assert.NotNull(states.FirstOrDefault(sys => sys._second_value.Equals(code))._first_value));
            Assert.Equal("MEDI-ALL", HotelConnect.SearchHSysConstant(new THSysConstant { _type = "MEDI" })[0]._code);
        }

        /// <summary>The folio of a walk-in full-day stay (AccountsProcessVm): its automatic charge is priced from the walk-in
        /// member type, here falling back to the room type's walk-in price (half of it as the starting price).</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WalkInFolioShowsTheAutomaticStartingCharge()
        {
            var user = SignIn();
            string no = Unique("SKF");
            var args = new Dictionary<string, object> { { "@n", no }, { "@h", user._hotel_code } };
            DataMapper.Execute("insert into t_r_room_type (room_type_code, room_type_title, hotel_code, individual_price, hours_price) values (@n, @n, @h, 200, 30)", args);
            DataMapper.Execute("insert into t_u_order (order_no, hotelcode, room_no, room_type_code, market_type, standard_type, standard, is_handprice, price, check_in_time)"
                + " values (@n, @h, @n, @n, '散客', 1, 'HSTAND150117000001', 0, 200, now())", args);
            try
            {
                var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = no, _hotel_code = user._hotel_code }, "#");

                var charge = Assert.Single(balance.List);
                Assert.Equal(Constants.YYXM_SR_FF_BRZ, charge._business_type);
                Assert.Equal(100m, charge._money);
            }
            finally
            {
                DataMapper.Execute("delete from t_u_order where order_no = @n", args);
                DataMapper.Execute("delete from t_r_room_type where room_type_code = @n", args);
            }
        }

        [Fact]
        public void MinibarBillAndExtensionSlipLayoutsBindOnlyWhatTheirCallersGather()
        {
            // PrintClass.ConvertToDic does not load under Mono (PresentationFramework), so its dictionary is gathered as it
            // gathers it: _title, the rows as List, the caller's Dic values and the record's properties; the bill's rows are its Accounts.
            Type row = typeof(Reception.ViewModel.PayCashVm).GetProperty("ThAccountsList").PropertyType.GetGenericArguments()[0];
            var callers = new[]
            {
                new { Layouts = new[] { "MyXmlGoods.xml", "MyXmlGoods76.xml" }, Record = typeof(Reception.ViewModel.PayCashVm).GetProperty("AccountsOrders").PropertyType, Dic = new string[0] },
                new { Layouts = new[] { "MyXmlDeposit.xml", "MyXmlDeposit76.xml" }, Record = typeof(RoomManager.ViewModel.ProlongLivedViewModel).GetProperty("AccountsOrders").PropertyType, Dic = new[] { "_togroomno", "_header" } }
            };
            foreach (var caller in callers)
            {
                var keys = new HashSet<string>(caller.Record.GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name).Concat(caller.Dic)) { "_title", "List" };
                foreach (string layout in caller.Layouts)
                {
                    var document = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print", layout));
                    Assert.Equal("{http://schemas.microsoft.com/winfx/2006/xaml/presentation}FlowDocument", document.Root.Name.ToString());
                    var bindings = document.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Value.StartsWith("{Binding ")).ToList();
                    Assert.NotEmpty(bindings);
                    foreach (var binding in bindings)
                    {
                        string path = binding.Value.Substring(9).Split(',', '}')[0].Trim();
                        bool inRow = binding.Parent.Ancestors().Any(e => e.Name.LocalName == "DataTemplate");
                        Assert.True(inRow ? row.GetProperty(path) != null : path.StartsWith("[") && keys.Contains(path.Trim('[', ']')), layout + ": " + path);
                    }
                }
            }
        }
    }
}
