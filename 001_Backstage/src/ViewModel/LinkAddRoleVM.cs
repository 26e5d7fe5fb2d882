using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.ServiceConnect;

namespace Backstage.ViewModel
{
    /// <summary>
    /// The rights of one role, for a single hotel or, in link mode, with the chain rights.
    /// </summary>
    public class LinkAddRoleVM : BaseViewModel
    {
        private HRole _role;
        private bool _isLink;
        private ObservableCollection<HRolePerm> _rolePermsList;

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

        /// <summary>Reloads the role's rights; outside link mode the chain rights are left out.</summary>
        public void Refresh()
        {
            var perms = WareHouseConnect.SearchHRolePerm(new THRolePerm { _role_code = _role._role_code })
                        ?? new ObservableCollection<HRolePerm>();
            if (!IsLink)
            {
                perms = new ObservableCollection<HRolePerm>(perms.Where(p => p.PermName != "连锁权限"));
            }
            RolePermsList = perms;
        }
    }
}
