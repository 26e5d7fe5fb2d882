/*
 * Loads the permission entries of a role, adds a synthetic top node and builds them into a bound
 * tree for the operator rights screen. GetRolePermission fetches a flat list from WareHouseConnect
 * by role code. It appends a root entry, drops chain-permission entries unless IsLink is set, and
 * passes the list to BindRolePerm. BindRolePerm links each entry under the entry whose _perm_code
 * matches its ParentCode. IsLink is shared state that controls this build. It comes from the role
 * flag in one constructor and from the hotel version and current user in OnNavigatedTo, and it
 * must be set before the list is built.
 */
using Backstage.View.HotelServiceManage;
using Backstage.View.OperatorManagent;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Backstage.ViewModel
{
    public class OperatorRightsManageVM : BaseViewModel, INotifyPropertyChanged,INavigationAware
    {
        IUnityContainer _unity;
        IRegionManager _region;
        /// <summary>
        /// Decides which label the tree root gets and whether entries named as chain permissions
        /// are kept; GetRolePermission reads it when it runs.
        /// </summary>
        private bool _IsLink;
        private string _disPlayName;
       private ObservableCollection<HDepts> _outputList = new ObservableCollection<HDepts>();
       private ObservableCollection<HPermission> _outputPermList = new ObservableCollection<HPermission>();
       public ObservableCollection<HDepts> outputList
        {
            get { return _outputList; }
            set
            {
                _outputList = value;
                RaisePropertyChanged("outputList");
            }
        }

        public ObservableCollection<HPermission> outputPermList
        {
            get { return _outputPermList; }
            set
            {
                _outputPermList = value;
                RaisePropertyChanged("outputPermList");
            }
        }
        private ObservableCollection<HRolePerm> _thRolePerm;
        private ObservableCollection<HRolePerm> _outputRolePermList;
        private System.Windows.Visibility _LinkRightsVisibility = System.Windows.Visibility.Collapsed;

        public OperatorRightsManageVM(IUnityContainer unity, IRegionManager region)
        {
            _unity = unity;
            _region = region;
          
            // This load runs with a fresh HRole before OnNavigatedTo has set IsLink, so it always
            // builds with IsLink false.
            this.Refresh(new HRole());

        }
        public OperatorRightsManageVM(HRole role)
        {

            DisPlayName = role._role_name + "权限";
            
            // The nullable link flag counts only when it is exactly 1; null or any other value
            // gives false. IsLink is set here, before Refresh, because GetRolePermission reads it.
            if (role._is_link_role == 1 && role._is_link_role.HasValue)
            {
                IsLink = true;
                
            }
            else
            {
                IsLink = false;
            }
            this.Refresh(role);
        }
        public void Refresh(HRole role)
        {

            GetRolePermission(role);
        }


        public ObservableCollection<HRolePerm> RolePermsList
        {
            get { return _thRolePerm ?? (_thRolePerm = new ObservableCollection<HRolePerm>()); }
            set
            {
                _thRolePerm = value;
                RaisePropertyChanged("RolePermsList");
            }
        }
        public ObservableCollection<HRolePerm> outputRolePermList
        {
            get { return _outputRolePermList ?? (_outputRolePermList = new ObservableCollection<HRolePerm>()); }
            set
            {
                _outputRolePermList = value;
                RaisePropertyChanged("outputRolePermList");
            }
        }

        public void GetRolePermission(HRole hRole)
        {
            // Both bound collections are emptied before being replaced, so a view still holding
            // the old instances sees them empty.
            RolePermsList.Clear();
            outputRolePermList.Clear();
            RolePermsList = new ObservableCollection<HRolePerm>();
            THRolePerm rolePerm = new THRolePerm { _role_code = hRole._role_code };
            try
            {
                RolePermsList = WareHouseConnect.SearchHRolePerm(rolePerm);
            }
            catch (Exception)
            {
                throw;
            }
            // A synthetic root is appended with ParentCode "-2" and _perm_code "0". BindRolePerm
            // treats "-2" as the top level, so loaded entries whose ParentCode is "0" end up under
            // this root. Only its label depends on IsLink.
            HRolePerm deptPerm = new HRolePerm { ParentCode = "-2" ,PermName="门店",_perm_code="0"};
            if (IsLink)
            {
                deptPerm = new HRolePerm { ParentCode = "-2", PermName = "集团", _perm_code = "0" };
            }
            RolePermsList.Add(deptPerm);
            if (!IsLink)
            {
                // ToList takes a snapshot first, because removing from the ObservableCollection
                // while enumerating it directly throws InvalidOperationException. Children of a
                // removed entry stay in the flat list, but BindRolePerm finds no parent for them,
                // so they drop out of the tree.
                foreach (var item in RolePermsList.Where(p =>p.PermName=="连锁权限").ToList())
                {
                    RolePermsList.Remove(item);
                }
            }
          
            outputRolePermList = BindRolePerm(RolePermsList);
        }
        
        private ObservableCollection<HPermission> GetPermission(ObservableCollection<HPermission> nodes)
        {
            ObservableCollection<HPermission> tree = new ObservableCollection<HPermission>();
            for (int i = 0; i < nodes.Count; i++)
            {

                if (nodes[i]._parent_code == null)
                    tree.Add(nodes[i]);
                else
                {
                    HPermission node = FindDownwardPermission(nodes, nodes[i]._parent_code);
                    if (node != null)
                        node.ThPermissions.Add(nodes[i]);
                    tree = node.ThPermissions;
                }

            }
            return tree;
        }
        private HPermission FindDownwardPermission(ObservableCollection<HPermission> nodes, string id)
        {
            if (nodes == null)
                return null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i]._perm_code == id)
                    return nodes[i];
                HPermission node = FindDownwardPermission(nodes[i].ThPermissions, id);
                if (node != null)
                    return node;
            }
            return null;
        }
        /// <summary>
        /// Builds the tree in one pass over the flat list. Entries with ParentCode "-2" become
        /// roots with parent null. Every other entry goes into the ThRolePerms of the entry whose
        /// _perm_code equals its ParentCode, and its parent field points back there. The lookup
        /// scans the whole flat list, so a parent listed after its child, such as the root appended
        /// last, is still found. Example: root "0", A with parent "0", and B with A's code as
        /// parent give root, then A, then B. Entries whose parent code matches nothing are left
        /// out.
        /// </summary>
        private ObservableCollection<HRolePerm> BindRolePerm(ObservableCollection<HRolePerm> nodes)
        {
            ObservableCollection<HRolePerm> tree = new ObservableCollection<HRolePerm>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if ("-2".Equals(nodes[i].ParentCode))
                {
                    tree.Add(nodes[i]);
                    nodes[i].parent = null;
                }
                else
                {
                    HRolePerm node = FindDownwardRolePerm(nodes, nodes[i].ParentCode);
                    if (node != null)
                    {
                        node.ThRolePerms.Add(nodes[i]);
                        nodes[i].parent = node;
                    }
                }

            }
            return tree;
        }
        /// <summary>
        /// Searches depth-first: each entry is checked, then its ThRolePerms subtree, before the
        /// next sibling. With duplicate codes the first match in that order wins, and null is
        /// returned when nothing matches.
        /// </summary>
        private HRolePerm FindDownwardRolePerm(ObservableCollection<HRolePerm> nodes, string id)
        {
            if (nodes == null)
                return null;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i]._perm_code == id)
                    return nodes[i];
                HRolePerm node = FindDownwardRolePerm(nodes[i].ThRolePerms, id);
                if (node != null)
                    return node;
            }
            return null;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            
        }

        /// <summary>
        /// IsLink ends true, with the link rights area visible, only for a link hotel version whose
        /// current user has no hotel code. Changing IsLink here does not rebuild the tree already
        /// built in the constructor.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (HotelConnect.IsLinkHotelVesion())
            {
                IsLink = true;
                this._IsLink = true;
                LinkRightsVisibility = System.Windows.Visibility.Visible;
                if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
                {
                    LinkRightsVisibility = System.Windows.Visibility.Collapsed;
                    IsLink = false;
                }
            }
            else
            {
                LinkRightsVisibility = System.Windows.Visibility.Collapsed;
                IsLink = false;
            }
        }

        public bool IsLink
        {
            get { return _IsLink; }

            set
            {
                _IsLink = value;
                RaisePropertyChanged("IsLink");
            }
        }

        public string DisPlayName
        {
            get { return _disPlayName; }

            set
            {
                _disPlayName = value;
                RaisePropertyChanged("DisPlayName");
            }
        }

        public Visibility LinkRightsVisibility
        {
            get { return _LinkRightsVisibility; }

            set
            {
                _LinkRightsVisibility = value;
                RaisePropertyChanged("LinkRightsVisibility");
            }
        }
    }
}
