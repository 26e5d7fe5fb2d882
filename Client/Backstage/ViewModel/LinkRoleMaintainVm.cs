using System.Collections.ObjectModel;
using Backstage.ReceptionistBasicInfoSet;
using Common;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.ServiceConnect;

namespace Backstage.ViewModel
{
    /// <summary>
    /// The operator roles of the hotel (or of the group in the group edition); a role opens its
    /// rights in LinkAddRoleWindow.
    /// </summary>
    public class LinkRoleMaintainVm : BaseViewModel
    {
        IUnityContainer _unity;
        IRegionManager _region;
        private bool _isLink;
        private ObservableCollection<HRole> _roleList;

        public LinkRoleMaintainVm(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "角色维护";
            _unity = unity;
            _region = region;
            IsLink = HotelConnect.IsLinkHotelVesion() && string.IsNullOrEmpty(User.GetUser()._hotel_code);
            ShowRightsCommand = new RelayCommand<HRole>(ShowRights);
            ShowRightsTreeCommand = new RelayCommand<HRole>(ShowRightsTree);
            AddRoleCommand = new RelayCommand(AddRole);
            Refresh();
        }

        public bool IsLink
        {
            get { return _isLink; }
            set { _isLink = value; RaisePropertyChanged("IsLink"); }
        }

        public ObservableCollection<HRole> RoleList
        {
            get { return _roleList ?? (_roleList = new ObservableCollection<HRole>()); }
            set { _roleList = value; RaisePropertyChanged("RoleList"); }
        }

        /// <summary>Opens the rights of the role passed as parameter.</summary>
        public RelayCommand<HRole> ShowRightsCommand { get; private set; }

        /// <summary>Opens the rights of the role passed as parameter as a tree (OperatorRightsManage).</summary>
        public RelayCommand<HRole> ShowRightsTreeCommand { get; private set; }

        /// <summary>Opens LinkAddRoleWindow for a new role, then lists the roles again.</summary>
        public RelayCommand AddRoleCommand { get; private set; }

        /// <summary>Reloads the roles; the group edition lists the group roles.</summary>
        public void Refresh()
        {
            var role = new THRole();
            if (IsLink)
            {
                role._is_link_role = 1;
            }
            RoleList = WareHouseConnect.SearchHRoleAndUserRole(role, new THUserRole()) ?? new ObservableCollection<HRole>();
        }

        private void ShowRights(HRole role)
        {
            if (role == null) return;
            new LinkAddRoleWindow(role).ShowDialog();
        }

        private void AddRole()
        {
            new LinkAddRoleWindow().ShowDialog();
            Refresh();
        }

        private void ShowRightsTree(HRole role)
        {
            if (role == null) return;
            new OperatorRightsManage(role).ShowDialog();
        }
    }
}
