using System;
using System.Collections.Generic;
using System.Linq;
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
    /// The back-office part (001): each job's server calls as its view model or screen makes them, against a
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

        [Fact]
        [Trait("Category", "Server")]
        public void OperatorIsAddedToADepartmentDisabledAndDeleted()
        {
            var admin = SignIn();
            var userId = Unique("u");

            // OperatorRightsMaintenanceVM.LoadDepts, then AddUserVM saves a new department and the operator.
            var dept = new THDept { _dept_name = Unique("部门"), _dept_code = WareHouseConnect.GetSerialNo(Constants.HBM), _hotel_code = admin._hotel_code, _is_group_dept = 0 };
            Assert.NotEqual(Constants.ERROR0, WareHouseConnect.UpdateorAddHDept(dept));
            Assert.Contains(WareHouseConnect.SearchHDept(new THDept { _is_group_dept = 0 }), d => d._dept_code == dept._dept_code);
            Assert.NotEqual(Constants.ERROR0, WareHouseConnect.UpdateorAddHUser(new THUser { _user_id = userId, _name = "测试员", _password = "1", _dept_code = dept._dept_code, _hotel_code = admin._hotel_code, _forbidden = 0, _isLink = 0 }));
            Assert.Equal(Constants.ERROR2, WareHouseConnect.UpdateorAddHUser(new THUser { _user_id = userId, _name = "测试员", _password = "1", _dept_code = dept._dept_code, _hotel_code = admin._hotel_code, _forbidden = 0, _isLink = 0 }));

            // OperatorRightsMaintenanceVM.Refresh lists the department's operators; ExcuteStopCommand disables one.
            var user = Assert.Single(WareHouseConnect.SearchHUser(new THUser { _dept_code = dept._dept_code }));
            Assert.Equal(userId, user._user_id);
            user._forbidden = 1;
            Assert.NotEqual(Constants.ERROR0, WareHouseConnect.UpdateorAddHUser(user));
            Assert.Equal(1, WareHouseConnect.SearchHUser(new THUser { _dept_code = dept._dept_code }).Single()._forbidden);

            // ExcuteDelCommand: an operator without accounts is deleted.
            var deleted = WareHouseConnect.DeleteHUser(user);
            Assert.NotEqual(Constants.ERROR0, deleted);
            Assert.NotEqual(Constants.ERROR2, deleted);
            Assert.Empty(WareHouseConnect.SearchHUser(new THUser { _dept_code = dept._dept_code }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RolesAreListedWithTheirRights()
        {
            SignIn();

            // LinkRoleMaintainVm.Refresh: the hotel's roles (the administrator's role is seeded).
            var roles = WareHouseConnect.SearchHRoleAndUserRole(new THRole { _is_link_role = 0 }, new THUserRole());
            var role = Assert.Single(roles, r => r._role_code == "HJS0001");

            // LinkAddRoleVM / OperatorRightsManageVM: the role's rights.
            var rights = WareHouseConnect.SearchHRolePerm(new THRolePerm { _role_code = role._role_code });
            Assert.NotEmpty(rights);
            Assert.All(rights, r => Assert.False(string.IsNullOrEmpty(r._perm_code)));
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
        public void MobileLockLinkIsSavedAndReadBack()
        {
            var admin = SignIn();

            // ThirdConfigViewModel reads the police types; ThirdCofig saves the mobile-lock link and reads it again.
            Assert.NotNull(HotelConnect.GetGongAnTypes());
            var token = Unique("k");
            HotelConnect.SetLockMSystem(new LockMobileSystem
            {
                TypeName = Model.LockMSystem.LockMobileEnum.BD.ToString(), IsOpen = "true", Address = "http://127.0.0.1:9/", HotelId = "1", Tokenkey = token, HotelCode = admin._hotel_code
            });

            var saved = HotelConnect.GetLockMSystem(new LockMobileSystem { HotelCode = admin._hotel_code });
            Assert.Equal(Model.LockMSystem.LockMobileEnum.BD.ToString(), saved.TypeName);
            Assert.Equal(token, saved.Tokenkey);
        }
    }
}
