/*
 * Edits one user account. The constructor loads departments, positions and roles filtered by the
 * user's link flag, preselects the user's department and position, and maps the user's numeric
 * flags onto bindable booleans. Save checks the required fields and resolves the department and
 * position from the selection or the typed name. It creates either one through WareHouseConnect
 * when no match exists, then writes a THUser with a clamped discount limit. Only if that write
 * succeeds does it add or delete user-role rows to match each role's IsSelected. Outcomes are
 * shown with CustomShowMessage and kept in HUser.IsSuccess.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Backstage.Control;
using Backstage.View;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using Model;
using Model.Domain;
using Model.DomainWCF;
using Model.HotelService;
using Model.ServiceConnect;
using Model.Service;
using GalaSoft.MvvmLight.Messaging;
using Model.Report;
using Common.Utils;
using System.Windows;

namespace Backstage.ViewModel
{
    public class AddUserViewModel : BaseViewModel
    {
        private string _errorTip;
  
        public AddUserViewModel(HUser hUser)
        {
            HUser = hUser;
            // An _isLink of 1 shows the link tips; every other value collapses them.
            if (HUser._isLink == 1)
            {
                LinkTipsVisibility = Visibility.Visible;
            }
            else
            {
                LinkTipsVisibility = Visibility.Collapsed;
            }
            // IsEdit is true exactly when the incoming user has no user id.
            IsEdit = string.IsNullOrEmpty(HUser._user_id) ? true : false;
            THDept dept = new THDept();
            // The department query is filtered by the group flag, which is copied from _isLink
            // cast to short.
            dept._is_group_dept =(short) HUser._isLink;
            DeptList = WareHouseConnect.SearchHDept(dept);
            // Stays null when no department code matches; Save then falls back to ManualDept.
            SelectDepts = DeptList.FirstOrDefault(x => x._dept_code == HUser._dept_code);
            EmplList = WareHouseConnect.SearchHEmpl(new THEmpl());
            // If no position matches, null is stored, but the SelectEmpl getter substitutes a
            // fresh THEmpl, so the next line reads that object's name instead of throwing.
            SelectEmpl = EmplList.FirstOrDefault(x => x._empl_code == HUser._position_id);
            ManualEmpl = SelectEmpl._empl_name;
            // A _sex of 1 selects IsSexGrid and any other value selects IsSex; each setter clears
            // the other when set true, so only one starts true.
            if (HUser._sex == 1)
            {
                IsSexGrid = true;
            }
            else
            {
                IsSex = true;
            }
            if (HUser._salesman == 1)
            {
                IsSalesman = true;
            }
            else
            {
                IsSalesman = false;
            }
            if (hUser._allow_manual_price == 1)
            {
                AllowManualPrice = true;
            }
            else
            {
                AllowManualPrice = false;
            }
            // Copied unclamped; the 0 to 10 clamp happens only in Save.
            DiscountLowerLimit = hUser._discount_lower_limit;

            THRole role = new THRole();
            role._is_link_role = (short)HUser._isLink;
            // A null user id is replaced by a single space so the role query always receives a
            // non-null id.
            THUserRole userRole = new THUserRole
            {
                _user_id = HUser._user_id ?? " ",
            };
            userRole._is_link_role = (short)hUser._isLink;
            // Each returned role carries the IsSelected flag that Save uses to add or remove the
            // user's role row.
            RoleList = WareHouseConnect.SearchHRoleAndUserRole(role, userRole);
        }

        public string ErrorTip
        {
            get
            {
                return _errorTip;
            }
            set
            {
                _errorTip = value;
                this.RaisePropertyChanged("ErrorTip");
            }
        }
        private bool _isEdit;

        public Visibility LinkTipsVisibility
        {
            get
            {
                return _LinkTipsVisibility;
            }
            set
            {
                _LinkTipsVisibility = value;
                this.RaisePropertyChanged("LinkTipsVisibility");
            }
        }
        /// <summary>
        /// Every path sets HUser.IsSuccess before returning, and the return value is that flag.
        /// </summary>
        public bool Save()
        {
            if (IsStringMissing(HUser._user_id) || IsStringMissing(HUser._password) || IsStringMissing(HUser._name))
            {
                ErrorTip = "账号或姓名或密码不能为空！";
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ErrorTip });
                HUser.IsSuccess = false;
                return false;
            }
            // A null DiscountLowerLimit blocks saving only when manual pricing is allowed;
            // otherwise null passes through to the saved user.
            if (AllowManualPrice)
            {
                if (DiscountLowerLimit == null)
                {
                    ErrorTip = "打折下限不能为空！";
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ErrorTip });
                    HUser.IsSuccess = false;
                    return false;
                }
            }
            THDept dept = new THDept();
            // A selected department with a blank name counts as no selection, so the typed
            // ManualDept is used instead.
            if (SelectDepts == null || string.IsNullOrWhiteSpace(SelectDepts._dept_name))
            {
                dept._dept_name = ManualDept;
            }
            else
            {
                dept._dept_name = SelectDepts._dept_name;
            }

            if (!string.IsNullOrWhiteSpace(dept._dept_name))//部门表里不存在添加
            {
                dept._is_group_dept = (short)HUser._isLink;
                // The lookup includes the group flag, so a same-named department with the other
                // flag is not matched.
                THDept[] reDepts = WareHouseConnect.QueryHDept(dept);
                // A new department gets a serial code from Constants.HBM and parent "0". A "0"
                // reply aborts with IsSuccess false and shows no message.
                if (reDepts.Length == 0)
                {
                    dept._dept_code = WareHouseConnect.GetSerialNo(Constants.HBM);
                    dept._parent_id = "0";
                    string reDept = WareHouseConnect.UpdateorAddHDept(dept);
                    if (reDept == "0")
                    {
                        HUser.IsSuccess = false;
                        return false;
                    }
                }
                else
                {
                    // When the department exists, its code is taken from SelectDepts, or from the
                    // department found by the typed name when nothing is selected.
                    dept._dept_code = SelectDepts != null ? SelectDepts._dept_code : reDepts[0]._dept_code;
                }
            }
            THEmpl empl = new THEmpl();
            if (SelectEmpl == null || string.IsNullOrWhiteSpace(SelectEmpl._empl_name))
            {
                empl._empl_name = ManualEmpl;
            }
            else
            {
                empl._empl_name = SelectEmpl._empl_name;
            }
            if (!string.IsNullOrWhiteSpace(empl._empl_name))//职务表里不存在添加
            {
                // A name that is not found creates a position coded from Constants.HZW; a "0"
                // reply aborts like the department case.
                var reEmpls = WareHouseConnect.SearchHEmpl(empl);
                if (reEmpls.Count <= 0)
                {
                    empl._empl_code = WareHouseConnect.GetSerialNo(Constants.HZW);
                    empl._creater = "admin";
                    string reEmpl = WareHouseConnect.UpdateorAddHEmpl(empl);
                    if (reEmpl == "0")
                    {
                        HUser.IsSuccess = false;
                        return false;
                    }
                }
                else
                {
                    // The existing code comes from SelectEmpl, or from the position found by the
                    // typed name when nothing is selected.
                    empl._empl_code = string.IsNullOrWhiteSpace(SelectEmpl._empl_name) ? reEmpls.First()._empl_code : SelectEmpl._empl_code;
                }
            }
            else
            {
                // With no position name, the user is saved with an empty _position_id.
                empl._empl_code = string.Empty;
            }
            // Clamps to the range 0 to 10, for example -1 becomes 0 and 12 becomes 10. A null
            // limit is untouched because lifted comparisons with null are false.
            if (DiscountLowerLimit < 0)
            {
                DiscountLowerLimit = 0;
            }
            if (DiscountLowerLimit > 10)
            {
                DiscountLowerLimit = 10;
            }

            // The link code falls back to the current user's. _forbidden defaults to 0. _sex
            // stores 0 for IsSex and 1 otherwise, which mirrors the constructor, where 1 selects
            // IsSexGrid.
            Model.HotelService.THUser hUser = new Model.HotelService.THUser
            {
                _id = HUser._id,
                _link_code = HUser._link_code ?? Common.User.GetUser()._link_code,
                _user_id = HUser._user_id,
                _name = HUser._name,
                _password = HUser._password,
                _dept_code = dept._dept_code,
                _empl_no = HUser._empl_no,
                _birthday = HUser._birthday,
                _position_id = empl._empl_code,
                _fingerprint = HUser._fingerprint,
                _mobile = HUser._mobile,
                _qq = HUser._qq,
                _weixin = HUser._weixin,
                _remark = HUser._remark,
                _forbidden = HUser._forbidden ?? 0,
                _salesman = (short)(IsSalesman ? 1 : 0),
                _sex = (short)(IsSex ? 0 : 1),
                _allow_manual_price= (short)(AllowManualPrice ? 1 : 0),
                _discount_lower_limit = DiscountLowerLimit
            };

            hUser._isLink = HUser._isLink;
            // ERROR0 and ERROR2 each fail with their own message; any other reply continues to the
            // role update.
            string reValueUser = WareHouseConnect.UpdateorAddHUser(hUser);
          
            if (reValueUser.Equals(Constants.ERROR0))
            {
                HUser.IsSuccess = false;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存失败" });

            }
            else if (reValueUser.Equals(Constants.ERROR2))
            {
                HUser.IsSuccess = false;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "账号已存在" });

            }
            else
            {
                // Roles are written only after the user row is saved. Selected roles are added or
                // updated by item._id, and unselected ones are deleted, so the stored roles match
                // the checkboxes.
                foreach (var item in RoleList)
                {
                    Model.HotelService.THUserRole userRole = new Model.HotelService.THUserRole
                    {
                        _id = item._id,
                        _user_id = hUser._user_id,
                        _role_code = item._role_code,
                        _is_link_role =0,
                        _creater = "admin"
                    };
                    // Replaces the 0 from the initializer with the user's link flag, matching how
                    // RoleList was queried.
                    userRole._is_link_role =(short) HUser._isLink;
                    if (item.IsSelected)
                    {
                        // The replies of the role calls are not read; success depends on the user
                        // write alone.
                        WareHouseConnect.UpdateorAddHUserRole(userRole);
                    }

                    else
                    {
                        WareHouseConnect.DeleteHUserRole(userRole);
                    }

                }

                HUser.IsSuccess = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "保存成功" });
            }
            return HUser.IsSuccess;
        }
        
        /// <summary>
        /// 是否是空或由空字符组成
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool IsStringMissing(string value)
        {
            // Whitespace-only input such as "  " trims to empty and counts as missing.
            return value == null || value.Trim() == string.Empty;
        }

        /// <summary>
        /// Starts collapsed until the constructor checks _isLink.
        /// </summary>
        private Visibility _LinkTipsVisibility = Visibility.Collapsed;

        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
            set
            {
                _isEdit = value;
                this.RaisePropertyChanged("IsEdit");
            }
        }
        private HUser _hUser;

        public HUser HUser
        {
            // Created lazily so the constructor and Save can read fields without a null check.
            get { return _hUser ?? (_hUser = new HUser()); }
            set { _hUser = value; RaisePropertyChanged("HUser"); }
        }
        private ObservableCollection<HRole> _roleList;


        public ObservableCollection<HRole> RoleList
        {
            // Created lazily so Save's loop never sees a null list.
            get { return _roleList ?? (_roleList = new ObservableCollection<HRole>()); }
            set { _roleList = value; RaisePropertyChanged("RoleList"); }
        }

        private bool _isSex;
        /// <summary>
        /// Setting true clears IsSexGrid, but setting false leaves it alone, so both can end up
        /// false; Save then stores 1.
        /// </summary>
        public bool IsSex
        {
            get { return _isSex; }
            set
            {
                _isSex = value;
                RaisePropertyChanged("IsSex");
                if (IsSex)
                {
                    IsSexGrid = false;
                }
            }
        }

        private bool _isSexGrid;
        /// <summary>
        /// Mirror of IsSex: setting true clears IsSex, and setting false changes nothing else.
        /// </summary>
        public bool IsSexGrid
        {
            get { return _isSexGrid; }
            set
            {
                _isSexGrid = value;
                RaisePropertyChanged("IsSexGrid");
                if (IsSexGrid)
                {
                    IsSex = false;
                }
            }
        }

        private ObservableCollection<THEmpl> _emplList;

        public ObservableCollection<THEmpl> EmplList
        {
            // Assigns through the property setter, so lazy creation also raises the change
            // notification.
            get { return _emplList ?? (EmplList = new ObservableCollection<THEmpl>()); }
            set { _emplList = value; RaisePropertyChanged("EmplList"); }
        }
        private THEmpl _selectEmpl;

        public THEmpl SelectEmpl
        {
            get
            {
                // Never returns null, so a missing match behaves like an unselected position with
                // a blank name.
                return _selectEmpl ?? (_selectEmpl = new THEmpl());
            }
            set
            {
                _selectEmpl = value;
                RaisePropertyChanged("SelectEmpl");
            }
        }

        private string _manualEmpl;
        public string ManualEmpl
        {
            get
            {
                return _manualEmpl;
            }
            set
            {
                _manualEmpl = value;
                RaisePropertyChanged("ManualEmpl");
            }
        }

        private ObservableCollection<HDepts> _deptList;

        public ObservableCollection<HDepts> DeptList
        {
            // Not created lazily, so it holds whatever the constructor's query returned.
            get
            {
                return _deptList;
            }
            set
            {
                _deptList = value;
                this.RaisePropertyChanged("DeptList");
            }
        }
        private HDepts _selectDepts;

        /// <summary>
        /// May be null; Save checks for null before reading it.
        /// </summary>
        public HDepts SelectDepts
        {
            get
            {
                return _selectDepts;
            }
            set
            {
                _selectDepts = value;
                this.RaisePropertyChanged("SelectDepts");
            }
        }
        private string _manualDept;

        /// <summary>
        /// Read by Save only when no department with a name is selected.
        /// </summary>
        public string ManualDept
        {
            get
            {
                return _manualDept;
            }
            set
            {
                _manualDept = value;
                this.RaisePropertyChanged("ManualDept");
            }
        }

        private bool _isSalesman;
        public bool IsSalesman
        {
            get
            {
                return _isSalesman;
            }
            set
            {
                _isSalesman = value;
                RaisePropertyChanged("IsSalesman");
            }
        }

        private bool _AllowManualPrice;
        private float? _DiscountLowerLimit;

        public bool AllowManualPrice
        {
            get
            {
                return _AllowManualPrice;
            }
            set
            {
                _AllowManualPrice = value;
                this.RaisePropertyChanged("AllowManualPrice");
            }
        }
        /// <summary>
        /// Nullable. After a Save that reaches the clamp, a non-null value lies between 0 and 10.
        /// </summary>
        public float? DiscountLowerLimit
        {
            get
            {
                return _DiscountLowerLimit;
            }
            set
            {
                _DiscountLowerLimit = value;
                this.RaisePropertyChanged("DiscountLowerLimit");
            }
        }
    }
}
