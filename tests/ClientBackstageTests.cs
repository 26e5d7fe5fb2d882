using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Backstage.ViewModel;
using Common;
using Common.Event;
using Model.HotelService;
using Model;
using Model.ServiceConnect;
using Xunit;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The back-office module (Backstage): each job's server calls as its view model or screen makes them, against a
    /// running server, and the checks the view models make before calling it.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientBackstageTests
    {
        private static List<string> CaptureMessages()
        {
            var messages = new List<string>();
            CustomShowMessage.ShowMessage = (s, e) => { lock (messages) messages.Add(e.Message); };
            return messages;
        }

        [Fact]
        public void PayMethodWithoutNameIsRefusedBeforeSaving()
        {
            // No server runs here: a blank name must stop the save before UpdateorAddHSettlement.
            var vm = new AddPayMethodViewModel(new THSettlement { _name = "  ", _ischarge = "1", _isrefund = "1", _isjf = "0" });

            Assert.False(vm.Save());
            Assert.Equal("名称不能为空！", vm.ErrorTip);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PayMethodIsAddedListedAndDeleted()
        {
            SignIn();
            CaptureMessages();
            var name = Unique("卡") ;

            // AddPayMethodWindow OK: the view model saves a copy under the custom-settlement parent.
            Assert.True(new AddPayMethodViewModel(new THSettlement { _name = name, _ischarge = "1", _isrefund = "0", _isjf = "1" }).Save());

            // PayMethodMaintenanceVM.Refresh lists the custom methods by the quoted parent code.
            var list = HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'" + Constants.YYXM_JS_ZDY + "'" });
            var saved = Assert.Single(list, s => s._name == name);
            Assert.Equal(Constants.YYXM_JS_ZDY, saved._parent_code);
            Assert.StartsWith("YW-JS-ZDY-", saved._code);

            // Saving the same name again is a duplicate.
            Assert.False(new AddPayMethodViewModel(new THSettlement { _name = name, _ischarge = "1", _isrefund = "0", _isjf = "1" }).Save());

            // PayMethodMaintenanceVM.ExcuteDelCommand: anything but ERROR0/ERROR2 is a delete.
            var deleted = HotelConnect.DeleteHSettlement(saved);
            Assert.NotEqual(Constants.ERROR0, deleted);
            Assert.NotEqual(Constants.ERROR2, deleted);
            Assert.DoesNotContain(HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'" + Constants.YYXM_JS_ZDY + "'" }), s => s._name == name);
        }

        /// <summary>Signs in as the login window does (LoginViewModel keeps the operator in Common.User); null when signed in.</summary>
        private static string SignInAs(string loginName, string password)
        {
            return new Shell.LoginViewModel { LoginName = loginName, Password = password }.SignIn();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoleIsAddedWithTwoRights()
        {
            Assert.Null(SignInAs("admin", "admin"));
            CaptureMessages();
            var name = Unique("前台角色");

            // LinkRoleMaintainVm.AddRole opens LinkAddRoleWindow(): every right, none ticked; the name and two ticks, then Save.
            var add = new LinkAddRoleVM();
            Assert.True(add.IsNew);
            Assert.DoesNotContain(add.RolePermsList, p => p.IsSelected);
            add.Role._role_name = name;
            add.RolePermsList.Single(p => p._perm_code == "TSQX0006").IsSelected = true;
            add.RolePermsList.Single(p => p._perm_code == "TSQX0007").IsSelected = true;
            Assert.True(add.Save());

            // LinkRoleMaintainVm.Refresh lists it with a code of its own; its rights window shows the two ticks.
            var role = Assert.Single(WareHouseConnect.SearchHRoleAndUserRole(new THRole(), new THUserRole()), r => r._role_name == name);
            Assert.StartsWith("HJS", role._role_code);
            Assert.Equal(new[] { "TSQX0006", "TSQX0007" }, new LinkAddRoleVM(role).RolePermsList.Where(p => p.IsSelected).Select(p => p._perm_code).OrderBy(c => c));

            // The same name again is refused by the server (ERROR2) and leaves the role unsaved.
            var again = new LinkAddRoleVM();
            again.Role._role_name = name;
            Assert.False(again.Save());
            Assert.True(again.IsNew);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OperatorIsAddedWithARoleSignsInWithItsRightsThenIsDisabledAndDeleted()
        {
            Assert.Null(SignInAs("admin", "admin"));
            var messages = CaptureMessages();
            var userId = Unique("u");
            try
            {
                var roleVm = new LinkAddRoleVM();
                roleVm.Role._role_name = Unique("收银角色");
                roleVm.RolePermsList.Single(p => p._perm_code == "TSQX0009").IsSelected = true;
                Assert.True(roleVm.Save());

                // OperatorRightsMaintenance.BtnAdd_Click opens LinkAddUserWindow on a new HUser of the page's department and mode;
                // the form gets an account, a name, a password, a new department typed in, and the new role ticked.
                var page = new OperatorRightsMaintenanceVM(null, null);
                var add = new AddUserVM(new HUser { _dept_code = page._dept, _allow_manual_price = 1, _discount_lower_limit = 0f, _isLink = page.IsLink ? 1 : 0 });
                add.HUser._user_id = userId;
                add.HUser._name = "测试员";
                add.HUser._password = "1";
                add.SelectDepts = null;
                add.ManualDept = Unique("部门");
                add.RoleList.Single(r => r._role_code == roleVm.Role._role_code).IsSelected = true;
                Assert.True(add.Save());

                // The same account again is refused as a duplicate.
                var again = new AddUserVM(new HUser { _isLink = add.HUser._isLink, _user_id = userId, _name = "测试员", _password = "1" });
                Assert.False(again.Save());
                Assert.Equal("账号已存在", messages.Last());

                // The new operator signs in with the role's right and no other.
                Assert.Null(SignInAs(userId, "1"));
                Assert.True(User.VerifyRolePerm("TSQX0009"));
                Assert.False(User.VerifyRolePerm("TSQX0006"));
                Assert.Null(SignInAs("admin", "admin"));

                // OperatorRightsMaintenanceVM: the department's operators; ExcuteStopCommand disables the row's HUser.
                var vm = new OperatorRightsMaintenanceVM(null, null);
                vm.QueryUsersBySelectDept(vm.DeptList.Single(d => d._dept_name == add.ManualDept));
                var row = Assert.Single(vm.UserList);
                vm.ExcuteStopCommand(row);
                Assert.Equal(1, Assert.Single(vm.UserList)._forbidden);
                Assert.NotNull(SignInAs(userId, "1"));

                // ExcuteDelCommand (after its confirmation box) sends the row's HUser.
                var deleted = WareHouseConnect.DeleteHUser(vm.UserList.Single());
                Assert.NotEqual(Constants.ERROR0, deleted);
                Assert.NotEqual(Constants.ERROR2, deleted);
                vm.Refresh();
                Assert.Empty(vm.UserList);
            }
            finally
            {
                SignInAs("admin", "admin");
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OperatorGetsTheTypedPositionAndNoOtherPositionIsRewritten()
        {
            Assert.Null(SignInAs("admin", "admin"));
            CaptureMessages();
            var typed = Unique("职位");
            foreach (var name in new[] { Unique("职位"), typed })
            {
                Assert.NotEqual("0", WareHouseConnect.UpdateorAddHEmpl(new THEmpl { _empl_code = WareHouseConnect.GetSerialNo(Constants.HZW), _empl_name = name, _creater = "admin" }));
            }
            var positions = WareHouseConnect.SearchHEmpl(new THEmpl()).Select(p => p._id + "/" + p._empl_code + "/" + p._empl_name).ToList();

            // LinkAddUserWindow: an existing position's name typed in, none picked from the list.
            var page = new OperatorRightsMaintenanceVM(null, null);
            var add = new AddUserVM(new HUser { _dept_code = page._dept, _allow_manual_price = 1, _discount_lower_limit = 0f, _isLink = page.IsLink ? 1 : 0 });
            add.HUser._user_id = Unique("u");
            add.HUser._name = "测试员";
            add.HUser._password = "1";
            add.SelectDepts = null;
            add.ManualDept = Unique("部门");
            add.ManualEmpl = typed;
            Assert.True(add.Save());

            // The operator holds that position; every position keeps its code and name.
            Assert.Equal(positions, WareHouseConnect.SearchHEmpl(new THEmpl()).Select(p => p._id + "/" + p._empl_code + "/" + p._empl_name).ToList());
            var vm = new OperatorRightsMaintenanceVM(null, null);
            vm.QueryUsersBySelectDept(vm.DeptList.Single(d => d._dept_name == add.ManualDept));
            Assert.Equal(WareHouseConnect.SearchHEmpl(new THEmpl { _empl_name = typed }).Single()._empl_code, Assert.Single(vm.UserList)._position_id);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OperatorGetsTheExistingDepartmentAndPositionTypedByName()
        {
            Assert.Null(SignInAs("admin", "admin"));
            CaptureMessages();
            var dept = new THDept { _dept_code = WareHouseConnect.GetSerialNo(Constants.HBM), _dept_name = Unique("部门"), _parent_id = "0", _is_group_dept = 0 };
            Assert.NotEqual("0", WareHouseConnect.UpdateorAddHDept(dept));
            var empl = new THEmpl { _empl_code = WareHouseConnect.GetSerialNo(Constants.HZW), _empl_name = Unique("职位"), _creater = "admin" };
            Assert.NotEqual("0", WareHouseConnect.UpdateorAddHEmpl(empl));

            // AddUserWindow: the names of both typed in, neither picked from its list.
            var add = new AddUserViewModel(new HUser { _isLink = 0 });
            add.HUser._user_id = Unique("u");
            add.HUser._name = "测试员";
            add.HUser._password = "1";
            add.ManualDept = dept._dept_name;
            add.ManualEmpl = empl._empl_name;
            // 允许手动改价 ticked with the discount floor left empty is refused before anything is written.
            add.AllowManualPrice = true;
            Assert.False(add.Save());
            Assert.Equal("打折下限不能为空！", add.ErrorTip);
            Assert.Empty(WareHouseConnect.SearchHUser(new THUser { _user_id = add.HUser._user_id }));
            add.DiscountLowerLimit = 8f;
            Assert.True(add.Save());

            var saved = WareHouseConnect.SearchHUser(new THUser { _user_id = add.HUser._user_id }).Single();
            Assert.Equal(dept._dept_code, saved._dept_code);
            Assert.Equal(empl._empl_code, saved._position_id);
            Assert.Equal((short?)1, saved._allow_manual_price);
            Assert.Equal(8f, saved._discount_lower_limit);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OperatorWithABlankAccountIsRefusedBeforeAnythingIsWritten()
        {
            Assert.Null(SignInAs("admin", "admin"));
            CaptureMessages();

            // LinkAddUserWindow OK with a blank account: AddUserVM.Save stops before the typed department is created.
            var add = new AddUserVM(new HUser { _isLink = 0, _user_id = "  ", _name = "测试员", _password = "1" });
            add.ManualDept = Unique("部门");
            Assert.False(add.Save());
            Assert.Equal("账号或姓名或密码不能为空！", add.ErrorTip);
            Assert.Empty(WareHouseConnect.QueryHDept(new THDept { _dept_name = add.ManualDept, _is_group_dept = 0 }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void DataPercentSettingsAreSavedAndReadBack()
        {
            var admin = SignIn();
            var hotelCode = admin._hotel_code;
            var percent = new Random().Next(1, 99).ToString();

            // DataPercent.Save_Click sends the three settings in one call; the screen reads them back by code.
            var link = HotelConnect.IsLinkHotelVesion() ? 1 : 0;
            Assert.True(HotelConnect.UpdateHSysConfig(new[]
            {
                new THSysConfig { _code = "DataPercentage", _hotel_code = hotelCode, _value = percent, _is_link = link },
                new THSysConfig { _code = "CutKey", _hotel_code = hotelCode, _value = "F9", _is_link = link },
                new THSysConfig { _code = "JobTime", _hotel_code = hotelCode, _value = "09:30", _is_link = link }
            }));

            var configs = HotelConnect.QuerySysConfig(new THSysConfig());
            Assert.Equal(percent, configs.First(x => x._code == "DataPercentage" && x._hotel_code == hotelCode)._value);
            Assert.Equal("F9", configs.First(x => x._code == "CutKey" && x._hotel_code == hotelCode)._value);
            Assert.Equal("09:30", configs.First(x => x._code == "JobTime")._value);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void LockAndOtaSuppliersArePickedSavedAndReadBack()
        {
            Assert.Null(SignInAs("admin", "admin"));
            var hotelCode = User.GetUser()._hotel_code;
            var token = Unique("k");

            // ThirdCofig's combo boxes offer the view model's lists; picking a supplier opens its page, Save sends it.
            var vm = new ThirdConfigViewModel();
            vm.LockMobileSeting.SelectLmType = Assert.Single(vm.LockMobileSeting.LmTypeList, t => t != "请选择对接类型");
            vm.XiezhuSetting.SelectXiezhuType = Assert.Single(vm.XiezhuSetting.XiezhuTypeList, t => t != "请选择对接类型");

            // SetLockMSystem and SetXiezhuSystem act on the BD and XieZhu suppliers, with their pages' fields.
            Assert.Equal(Model.LockMSystem.LockMobileEnum.BD.ToString(), vm.LockMobileSeting.SelectLmType);
            Assert.Equal(Model.XiezhuSystem.XiezhuEnum.XieZhu.ToString(), vm.XiezhuSetting.SelectXiezhuType);
            HotelConnect.SetLockMSystem(new LockMobileSystem
            {
                TypeName = vm.LockMobileSeting.SelectLmType, IsOpen = vm.LockMobileSeting.isReboot, Address = "http://127.0.0.1:9/", HotelId = "1", Tokenkey = token, HotelCode = hotelCode
            });
            HotelConnect.SetXiezhuSystem(new XiezhuSystem
            {
                TypeName = vm.XiezhuSetting.SelectXiezhuType, IsOpen = vm.XiezhuSetting.isReboot, Url = "http://127.0.0.1:9/xz", Username = token, Password = "p", HotelCode = hotelCode
            });

            // The screen opened again shows both suppliers with their settings.
            var again = new ThirdConfigViewModel();
            Assert.Equal(Model.LockMSystem.LockMobileEnum.BD.ToString(), again.LockMobileSeting.SelectLmType);
            Assert.Equal(token, again.LockMobileSeting.TokenKey);
            Assert.Equal(Model.XiezhuSystem.XiezhuEnum.XieZhu.ToString(), again.XiezhuSetting.SelectXiezhuType);
            Assert.Equal(token, again.XiezhuSetting.Username);
        }

        /// <summary>Each back-office tile sends its text; the shell opens the menu row of that text, so each tile whose screen is in the build has one.</summary>
        [Fact]
        public void LauncherTilesWithScreensInTheBuildOpenThem()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "MELREVIO.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            var tiles = Regex.Matches(File.ReadAllText(Path.Combine(root, "Client", "Backstage", "View", "BackGroundHomePage.xaml")), "<Button [^>]*Content=\"([^\"]+)\"")
                             .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            var classes = new HashSet<string>(Directory.GetFiles(root, "*.xaml", SearchOption.AllDirectories)
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar) && !f.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar))
                .Select(f => Regex.Match(File.ReadAllText(f), "x:Class=\"([^\"]+)\"").Groups[1].Value));
            // No screen of the build does these jobs.
            var withoutScreen = new[] { "集团信息", "数据初始化", "房租价格", "加班价格", "租借物品", "积分回放" };

            Assert.Equal(20, tiles.Count);
            Assert.All(tiles.Except(withoutScreen), tile =>
            {
                var screen = Shell.Screens.All.SingleOrDefault(s => s.Text == tile);
                Assert.True(screen != null, tile);
                Assert.Contains(screen.ViewType.Split(',')[0], classes);
            });
        }
    }
}
