using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.ServiceConnect;

namespace Backstage.ViewModel
{
    /// <summary>
    /// The rights of one role, for a single hotel or, in link mode, with the chain rights: every right is
    /// listed and ticked where the role has it. A new role (no code yet) is named here and saved with its rights.
    /// </summary>
    public class LinkAddRoleVM : BaseViewModel
    {
        private HRole _role;
        private bool _isLink;
        private ObservableCollection<HRolePerm> _rolePermsList;
        private HashSet<string> _owned = new HashSet<string>();

        public LinkAddRoleVM(HRole role)
        {
            _role = role ?? new HRole();
            DisPlayName = _role._role_name + "权限";
            IsLink = _role._is_link_role == 1;
            Refresh();
        }

        public LinkAddRoleVM() : this(new HRole())
        {
        }

        public HRole Role
        {
            get { return _role; }
        }

        /// <summary>True for a role not saved yet, whose name can still be typed.</summary>
        public bool IsNew
        {
            get { return string.IsNullOrEmpty(_role._role_code); }
        }

        public bool IsLink
        {
            get { return _isLink; }
            set { _isLink = value; RaisePropertyChanged("IsLink"); }
        }

        public ObservableCollection<HRolePerm> RolePermsList
        {
            get { return _rolePermsList ?? (_rolePermsList = new ObservableCollection<HRolePerm>()); }
            set { _rolePermsList = value; RaisePropertyChanged("RolePermsList"); }
        }

        /// <summary>Reloads every right, ticked where the role has it; outside link mode the chain rights are left out.</summary>
        public void Refresh()
        {
            var owned = IsNew ? new ObservableCollection<HRolePerm>()
                        : WareHouseConnect.SearchHRolePerm(new THRolePerm { _role_code = _role._role_code }) ?? new ObservableCollection<HRolePerm>();
            _owned = new HashSet<string>(owned.Select(p => p._perm_code));
            var perms = WareHouseConnect.SearchHPermission(new THPermission())
                        .Select(p => new HRolePerm { _perm_code = p._perm_code, PermName = p._perm_name, IsSelected = _owned.Contains(p._perm_code) });
            if (!IsLink)
            {
                perms = perms.Where(p => p.PermName != "连锁权限");
            }
            RolePermsList = new ObservableCollection<HRolePerm>(perms);
        }

        /// <summary>Saves a new role under a new code, then gives the role the ticked rights and takes the unticked ones it had.</summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(_role._role_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "角色名称不能为空！" });
                return false;
            }
            if (IsNew)
            {
                _role._is_link_role = IsLink ? 1 : 0;
                _role._role_code = WareHouseConnect.GetSerialNo("HJS");
                string result = WareHouseConnect.UpdateorAddHRole(_role);
                if (Constants.ERROR0.Equals(result) || Constants.ERROR2.Equals(result))
                {
                    _role._role_code = null;
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2.Equals(result) ? "角色名称已存在！" : "保存失败！" });
                    return false;
                }
            }
            foreach (HRolePerm perm in RolePermsList)
            {
                var rolePerm = new THRolePerm { _role_code = _role._role_code, _perm_code = perm._perm_code };
                if (perm.IsSelected)
                {
                    WareHouseConnect.UpdateorAddHRolePerm(rolePerm);
                }
                else if (_owned.Contains(perm._perm_code))
                {
                    WareHouseConnect.DeleteHRolePerm(rolePerm);
                }
            }
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存成功！" });
            return true;
        }
    }
}
