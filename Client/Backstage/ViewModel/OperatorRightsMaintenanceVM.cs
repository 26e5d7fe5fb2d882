/*
 * Holds the department list and, for the chosen department, its operators. Selecting a department
 * stores its code in _dept, and Refresh refetches the operators for that code. Every edit (enable
 * or disable, delete) ends by calling Refresh. Department names edited in the tree are compared
 * with a snapshot taken at each load, and only real changes are sent back before the list is
 * reloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.ServiceConnect;

namespace Backstage.ViewModel
{
    /// <summary>
    /// Operator accounts by department: the department tree, the operators of the selected
    /// department, and disabling or deleting an operator.
    /// </summary>
    public class OperatorRightsMaintenanceVM : BaseViewModel
    {
        IUnityContainer _unity;
        IRegionManager _region;
        /// <summary>Code of the selected department; new operators are created in it.</summary>
        public string _dept;
        private bool _isLink;
        private ObservableCollection<HDepts> _deptList;
        private ObservableCollection<HUser> _userList;
        /// <summary>
        /// A snapshot of department names keyed by code, rebuilt on every LoadDepts.
        /// ChangedSelectedTreeView uses it to tell an edited name from one loaded unchanged.
        /// </summary>
        private Dictionary<string, string> _savedDeptNames = new Dictionary<string, string>();

        public OperatorRightsMaintenanceVM(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "操作员维护";
            _unity = unity;
            _region = region;
            // True only for the linked-hotel version when the current user has no hotel code.
            // LoadDepts then asks for group departments.
            IsLink = HotelConnect.IsLinkHotelVesion() && string.IsNullOrEmpty(User.GetUser()._hotel_code);
            // Departments must be loaded before any department can be selected. With an empty
            // list, _dept stays null and UserList stays empty.
            LoadDepts();
            var first = DeptList.FirstOrDefault();
            if (first != null)
            {
                QueryUsersBySelectDept(first);
            }
        }

        public bool IsLink
        {
            get { return _isLink; }
            set { _isLink = value; RaisePropertyChanged("IsLink"); }
        }

        public ObservableCollection<HDepts> DeptList
        {
            // Created on first read, so bindings never see null.
            get { return _deptList ?? (_deptList = new ObservableCollection<HDepts>()); }
            set { _deptList = value; RaisePropertyChanged("DeptList"); }
        }

        public ObservableCollection<HUser> UserList
        {
            get { return _userList ?? (_userList = new ObservableCollection<HUser>()); }
            set { _userList = value; RaisePropertyChanged("UserList"); }
        }

        private void LoadDepts()
        {
            // _is_group_dept is 1 when IsLink and 0 otherwise.
            var depts = WareHouseConnect.SearchHDept(new THDept { _is_group_dept = IsLink ? 1 : 0 });
            // A null result becomes an empty list, so DeptList is never null after loading.
            DeptList = depts ?? new ObservableCollection<HDepts>();
            // Entries with a null code are skipped, and duplicate codes keep the first name, so
            // ToDictionary never sees a repeated or null key. Example: two entries with code "01"
            // named A and B give {"01": A}.
            _savedDeptNames = DeptList.Where(d => d._dept_code != null).GroupBy(d => d._dept_code)
                                      .ToDictionary(g => g.Key, g => g.First()._dept_name);
        }

        /// <summary>Reloads the operators of the selected department.</summary>
        public void Refresh()
        {
            // With no department selected, the list is cleared without calling the server.
            if (_dept == null)
            {
                UserList = new ObservableCollection<HUser>();
                return;
            }
            var users = WareHouseConnect.SearchHUser(new THUser { _dept_code = _dept });
            // A null conversion result becomes an empty list.
            UserList = Conv.To<ObservableCollection<HUser>>(users) ?? new ObservableCollection<HUser>();
        }

        /// <summary>Disables an enabled operator, or enables a disabled one.</summary>
        public void ExcuteStopCommand(HUser hUser)
        {
            var user = Conv.To<THUser>(hUser);
            // The flag flips: 1 becomes 0, and any other value (0 included) becomes 1.
            user._forbidden = hUser._forbidden == 1 ? 0 : 1;
            string result = WareHouseConnect.UpdateorAddHUser(user);
            // On ERROR0 the message is shown and the list is not reloaded.
            if (Constants.ERROR0.Equals(result))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存失败！" });
                return;
            }
            Refresh();
        }

        /// <summary>Deletes an operator after confirmation; an operator with accounts stays.</summary>
        public void ExcuteDelCommand(HUser hUser)
        {
            // Any answer other than Yes leaves the operator untouched.
            if (MessageBox.Show("确认删除【" + hUser._name + "】此操作员？", "提示", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            // ERROR0 and ERROR2 get their own messages. Any other result is taken as success and
            // shows nothing.
            string result = WareHouseConnect.DeleteHUser(hUser);
            if (Constants.ERROR0.Equals(result))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "删除失败！" });
            }
            else if (Constants.ERROR2.Equals(result))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "此操作员已有账务，不能删除！" });
            }
            // Runs after every confirmed attempt, failed ones included, so the list always matches
            // the server.
            Refresh();
        }

        /// <summary>Saves the department names edited in the tree; nothing is sent when no name changed.</summary>
        public void ChangedSelectedTreeView()
        {
            // A department is skipped if it is newly added, has no code, has a blank name, or has
            // a code missing from the snapshot. Example: snapshot {"01": "前台"} and a tree entry
            // "01" renamed "前台A" is sent; an unchanged "01" is not.
            var changed = DeptList.Where(d => !d.IsAddFlag && d._dept_code != null && !string.IsNullOrWhiteSpace(d._dept_name)
                                              && _savedDeptNames.ContainsKey(d._dept_code)
                                              && _savedDeptNames[d._dept_code] != d._dept_name).ToList();
            if (changed.Count == 0) return;
            foreach (var dept in changed)
            {
                // A failure shows a message, and the loop goes on to the remaining departments.
                if (Constants.ERROR0.Equals(WareHouseConnect.UpdateorAddHDept(dept)))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "部门保存失败！" });
                }
            }
            // Reloading replaces DeptList and rebuilds the snapshot, so names just saved no longer
            // count as changed.
            LoadDepts();
        }

        /// <summary>Shows the operators of the given department.</summary>
        public void QueryUsersBySelectDept(HDepts dept)
        {
            // This code is the one Refresh filters on.
            _dept = dept._dept_code;
            Refresh();
        }

        /// <summary>The first tab lists the operators of the selected department.</summary>
        public void QueryTab1BySelectIndex(int index)
        {
            // Any other tab index leaves the list as it is.
            if (index == 0)
            {
                Refresh();
            }
        }
    }
}
