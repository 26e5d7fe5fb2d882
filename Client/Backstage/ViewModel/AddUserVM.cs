/*
 * Backs a form for creating or editing a user account, tracking whether it is a link account or a
 * single-hotel account. Refresh(HUser) loads the user and fills the hotel, department, position
 * and role lists from the service connectors. The parameterless Refresh reloads those lists after
 * IsLink or IsSingle changes and writes the chosen scope back into HUser._isLink. Save checks the
 * required fields, then finds or creates the department and the position by name, then sends a
 * THUser, and only if that succeeds does it add or delete each role assignment. HUser.IsSuccess
 * records the outcome of every Save.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.Common;
using System.Windows;
using Common.Event;
using Microsoft.Practices.Prism.Regions;
using Common.ViewModelBase;

namespace Backstage.ViewModel
{
    /// <summary>
    /// Properties raise change notifications by name. IsSex and IsSexGrid clear each other in their
    /// setters. IsLink and IsSingle are separate fields that the methods below always set as a
    /// pair.
    /// </summary>
    public class AddUserVM : BaseViewModel
    {
        /// <summary>
        /// Starts collapsed, and no method in this class changes it; it changes only when
        /// LinkTipsVisibility is assigned.
        /// </summary>
        private Visibility _LinkTipsVisibility = Visibility.Collapsed;

        public Visibility LinkTipsVisibility
        {
            get { return _LinkTipsVisibility; }
            set { _LinkTipsVisibility = value; RaisePropertyChanged("LinkTipsVisibility"); }
        }
        #region private fields
        private string _errorTip;
        private bool _isEdit;
        private HUser _hUser;
        private ObservableCollection<HRole> _roleList;
        private bool _isSex;
        private bool _isSexGrid;
        private ObservableCollection<THEmpl> _emplList;
        private THEmpl _selectEmpl;
        private string _manualEmpl;
        private ObservableCollection<HDepts> _deptList;
        private ObservableCollection<THHotel> _hotelList;
        private THHotel _seletHotel;
        private HDepts _selectDepts;
        private string _manualDept;
        private bool _isSalesman;
        /// <summary>
        /// When true, Save refuses to continue until DiscountLowerLimit has a value.
        /// </summary>
        private bool _AllowManualPrice;
        //打折下限
        private float? _DiscountLowerLimit;
        private bool _IsLink;
        private bool _IsSingle;
        /// <summary>
        /// Both start hidden; Refresh(HUser) shows Displaymdnable except outside the link version,
        /// and shows Displayenable in link scope.
        /// </summary>
        private Visibility _displayenable = Visibility.Hidden;
        public Visibility _displaymdnable=Visibility.Hidden;
        #endregion

        #region public construct
        /// <summary>
        /// All loading happens in Refresh, so building an instance already makes the hotel,
        /// department, position and role service calls.
        /// </summary>
        public AddUserVM(HUser hUser)
        {
            Refresh(hUser);
        }
        #endregion

        #region public method
        /// <summary>
        /// Decides link or single scope first, because the department and role queries below are
        /// filtered by the user's _isLink value.
        /// </summary>
        public void Refresh(HUser hUser)
        {
            HUser = hUser;
            // Reloaded on every call, for the current user's link code and session.
            HotelList = HotelConnect.SearchHotelsWidthLinkCode(User.GetUser()._link_code, Session.GetSession.SessionId());
            Displaymdnable = Visibility.Visible;
            var isLinkHotel = HotelConnect.IsLinkHotelVesion();
            // In the link version the default is link scope; only a user whose _isLink is exactly
            // 0 switches to single scope. A null _isLink stays link.
            if (isLinkHotel)
            {
                IsLink = true;
                IsSingle = false;
                Displayenable = Visibility.Visible;
                if ((HUser != null) && HUser._isLink != null && HUser._isLink == 0)
                {
                    IsLink = false;
                    IsSingle = true;
                    if (!string.IsNullOrWhiteSpace(hUser._hotel_code))
                    {
                        // SingleOrDefault leaves SeletHotel null when no hotel has the user's
                        // code, and throws if two hotels share it.
                        SeletHotel = this.HotelList.Where(x => x._hotel_code == hUser._hotel_code).SingleOrDefault();
                    }
                    // Displayenable is hidden only when the logged-in user has a hotel code of its
                    // own.
                    if (!String.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
                    {
                        Displayenable = Visibility.Hidden;
                    }
                }
                else
                {
                    IsLink = true;
                    IsSingle = false;
                    Displayenable = Visibility.Visible;
                }
            }

            else
            {
                // Outside the link version every user is single-scope and Displaymdnable is
                // hidden.
                IsSingle = true;
                IsLink = false;
                Displaymdnable = Visibility.Hidden;
            }

            // True exactly when _user_id is null or empty; an id of only spaces counts as present
            // here.
            this.IsEdit = String.IsNullOrEmpty(HUser._user_id);
            THDept dept = new THDept();
            // A null _isLink counts as a link account; the department and role lookups are
            // filtered by link or single scope.
            dept._is_group_dept = (Int16)(HUser._isLink ?? 1);
            this.DeptList = WareHouseConnect.SearchHDept(dept);
            // Null when the user's department code is not in the list; Save then falls back to
            // ManualDept.
            this.SelectDepts = this.DeptList.FirstOrDefault(x => x._dept_code == this.HUser._dept_code);
            this.EmplList = WareHouseConnect.SearchHEmpl(new THEmpl());
            // When no position matches, the SelectEmpl getter replaces null with a new THEmpl, so
            // the next line reads the name of an empty position.
            this.SelectEmpl = this.EmplList.FirstOrDefault(x => x._empl_code == this.HUser._position_id);
            this.ManualEmpl = this.SelectEmpl._empl_name;
            // A _sex of 1 selects IsSexGrid, and any other value, null included, selects IsSex.
            // Save maps IsSex back to 0 and anything else to 1, so a null _sex is saved as 0.
            if (this.HUser._sex == 1)
            {
                this.IsSexGrid = true;
            }
            else
            {
                this.IsSex = true;
            }
            if (HUser._salesman == 1)
            {
                this.IsSalesman = true;
            }
            else
            {
                this.IsSalesman = false;
            }
            // Only the value 1 enables manual pricing; null and any other number leave it off.
            this.AllowManualPrice = hUser._allow_manual_price != null && hUser._allow_manual_price == 1;
            this.DiscountLowerLimit = hUser._discount_lower_limit;
            THRole rolePara = new THRole();
            rolePara._is_link_role = (Int16)(HUser._isLink ?? 1);
            // A null user id is sent as a single space; the role scope uses the same null-as-link
            // default as the department query.
            THUserRole userRolePara = new THUserRole()
            {
                _user_id = HUser._user_id ?? " ",
                _is_link_role = (Int16)(hUser._isLink ?? 1),
            };
            this.RoleList = WareHouseConnect.SearchHRoleAndUserRole(rolePara, userRolePara);
            // For a user with an id, each role already assigned to that user is marked selected in
            // RoleList by matching _role_code.
            if (!String.IsNullOrWhiteSpace(HUser._user_id))
            {
                ObservableCollection<THUserRole> bl = WareHouseConnect.SearchHUserRole(new THUserRole() { _user_id = HUser._user_id ?? " ", _is_link_role = (Int16)(HUser._isLink ?? 1) });
                bl.ToList().ForEach(y => RoleList.Where(z => z._role_code == y._role_code).SingleOrDefault().IsSelected = true);
            }
        }

        /// <summary>
        /// Reloads after the scope toggles have changed. Unlike Refresh(HUser), it reads IsLink and
        /// IsSingle instead of setting them, and it does not reset ManualEmpl.
        /// </summary>
        public void Refresh()
        {
            Displaymdnable = Visibility.Visible;
            var isLinkHotel = HotelConnect.IsLinkHotelVesion();
            if (isLinkHotel)
            {
                // Single scope in the link version reloads the hotels and selects the user's
                // hotel, or the first hotel when the user has none.
                if (!IsLink)
                {
                   
                    HotelList = HotelConnect.SearchHotelsWidthLinkCode(User.GetUser()._link_code, Session.GetSession.SessionId());
                    if (!string.IsNullOrWhiteSpace(HUser._hotel_code))
                    {
                        SeletHotel = this.HotelList.Where(x => x._hotel_code == HUser._hotel_code).SingleOrDefault();
                    }
                    else
                    {
                        SeletHotel = this.HotelList.First();
                    }
                }
                else
                {
                    // Link scope has no hotel, so Save falls back to the current user's hotel
                    // code.
                    SeletHotel = null;
                }
            }

            this.IsEdit = String.IsNullOrEmpty(HUser._user_id);
            THDept dept = new THDept();
            // The department scope comes from IsSingle here, not from HUser._isLink: single gives
            // 0 and link gives 1.
            dept._is_group_dept = (Int16)(this.IsSingle ? 0 : 1);
            this.DeptList = WareHouseConnect.SearchHDept(dept);
            this.SelectDepts = this.DeptList.FirstOrDefault(x => x._dept_code == this.HUser._dept_code);
            this.EmplList = WareHouseConnect.SearchHEmpl(new THEmpl());
            this.SelectEmpl = this.EmplList.FirstOrDefault(x => x._empl_code == this.HUser._position_id);

            if (this.HUser._sex == 1)
            {
                this.IsSexGrid = true;
            }
            else
            {
                this.IsSex = true;
            }
            if (HUser._salesman == 1)
            {
                this.IsSalesman = true;
            }
            else
            {
                this.IsSalesman = false;
            }
            this.AllowManualPrice = HUser._allow_manual_price != null && HUser._allow_manual_price == 1;
            this.DiscountLowerLimit = HUser._discount_lower_limit;
            THRole rolePara = new THRole();
            // The chosen scope is written into HUser._isLink so the role query, the user-role
            // lookup and a later Save all use the same value.
            if (this.IsSingle)
            {
                rolePara._is_link_role = 0;
                HUser._isLink = 0;
            }
            else
            {
                rolePara._is_link_role = 1;
                HUser._isLink = 1;
            }
            THUserRole userRolePara = new THUserRole()
            {
                _user_id = HUser._user_id ?? " ",
                _is_link_role = (Int16?)HUser._isLink,
            };
            this.RoleList = WareHouseConnect.SearchHRoleAndUserRole(rolePara, userRolePara);
            if (!String.IsNullOrWhiteSpace(HUser._user_id))
            {
                ObservableCollection<THUserRole> bl = WareHouseConnect.SearchHUserRole(new THUserRole() { _user_id = HUser._user_id ?? " ", _is_link_role = (Int16?)HUser._isLink });
                bl.ToList().ForEach(y => RoleList.Where(z => z._role_code == y._role_code).SingleOrDefault().IsSelected = true);
            }
        }

        /// <summary>
        /// Returns HUser.IsSuccess, which is set on every exit. Departments and positions may
        /// already be written to the server before the user save fails.
        /// </summary>
        public Boolean Save()
        {
            // A field that is null, empty or only whitespace counts as missing.
            if (IsStringMissing(HUser._user_id) || IsStringMissing(HUser._password) || IsStringMissing(HUser._name))
            {
                this.ErrorTip = "账号或姓名或密码不能为空！";
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ErrorTip });
                HUser.IsSuccess = false;
                return false;
            }
            
            //展示，如果权限中有允许手动修改成交价，那么这个参数必须设置，如果未设置则开始 1.这里添加客户端开始，就不提交到服务器了
            if (this.AllowManualPrice)
            {
                //打折下限
                if (this.DiscountLowerLimit == null)
                {
                    this.ErrorTip = "打折下限不能为空！";
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ErrorTip });
                    HUser.IsSuccess = false;
                    return false;
                }
            }  
            
            //部门
            THDept dept = new THDept();
            // A selected department with a blank name counts as no selection, so the typed
            // ManualDept name is used instead.
            if (this.SelectDepts == null || string.IsNullOrWhiteSpace(this.SelectDepts._dept_name))
            {
                dept._dept_name = this.ManualDept;
            }
            else
            {
                dept._dept_name = this.SelectDepts._dept_name;
            }
            //新建设置本身为父门店
            if (!string.IsNullOrWhiteSpace(dept._dept_name))
            {
                // Looks the name up within the user's scope. With no match, a department is
                // created with a new serial code and parent "0", and a result of "0" aborts the
                // save. With a match, the selected department's code wins over the first match. If
                // the name is blank, no department is queried or created and the user gets the
                // unset code of the new THDept.
                dept._is_group_dept =(Int16)(HUser._isLink ?? 1);
                THDept[] depts = WareHouseConnect.QueryHDept(dept);
                if (depts.Length == 0)
                {
                    dept._dept_code = WareHouseConnect.GetSerialNo(Constants.HBM);
                    dept._parent_id = "0";
                    var deptSaveResult = WareHouseConnect.UpdateorAddHDept(dept);
                    if ("0" == deptSaveResult)
                    {
                        HUser.IsSuccess = false;
                        return false;
                    }
                }
                else
                {
                    dept._dept_code = this.SelectDepts != null ? this.SelectDepts._dept_code : depts[0]._dept_code;
                }
            }

            // Same name-first choice as for the department: a selected position with a blank name
            // yields to ManualEmpl.
            THEmpl empl = new THEmpl();
            if (this.SelectEmpl == null || string.IsNullOrWhiteSpace(this.SelectEmpl._empl_name))
            {
                empl._empl_name = this.ManualEmpl;
            }
            else
            {
                empl._empl_name = this.SelectEmpl._empl_name;
            }
            if (!string.IsNullOrWhiteSpace(empl._empl_name))
            {
                ObservableCollection<THEmpl> existingEmpls = WareHouseConnect.SearchHEmpl(empl);
                if (existingEmpls.Count <= 0)//当系统中没有这个职位时添加职位信息
                {
                    // A newly created position gets a fresh serial code, creator "admin", and the
                    // selected hotel's code or an empty string.
                    empl._empl_code =WareHouseConnect.GetSerialNo(Constants.HZW);
                    empl._creater = "admin";
                    empl._hotel_code = this.SeletHotel == null ? string.Empty : this.SeletHotel._hotel_code;
                    var emplSaveResult = WareHouseConnect.UpdateorAddHEmpl(empl);
                    if ("0" == emplSaveResult)
                    {
                        HUser.IsSuccess = false;
                        return false;
                    }
                }
                else//若存在，则修改门店
                {
                    empl._hotel_code = this.SeletHotel == null ? string.Empty : this.SeletHotel._hotel_code;
                    // An existing position is rewritten with the selected hotel; its code comes
                    // from SelectEmpl, or from the position found by the typed name when nothing
                    // is selected.
                    empl._empl_code = string.IsNullOrWhiteSpace(this.SelectEmpl._empl_name) ? existingEmpls.First()._empl_code : this.SelectEmpl._empl_code;
                    // Re-reads the position by code to carry its stored _id into the update.
                    ObservableCollection<THEmpl> emps = WareHouseConnect.SearchHEmpl(new THEmpl() { _empl_code = empl._empl_code });
                    empl._id = emps.First()._id;
                    var emplSaveResult = WareHouseConnect.UpdateorAddHEmpl(empl);
                    if ("0" == emplSaveResult)
                    {
                        HUser.IsSuccess = false;
                        return false;
                    }
                }
            }
            else
            {
                // With no position name the user is saved with an empty position code, and nothing
                // is queried or written.
                empl._hotel_code = this.SeletHotel == null ? string.Empty : this.SeletHotel._hotel_code;
                empl._empl_code = string.Empty;
            }


            // Clamps the limit to the range 0 to 10; for example 12.5 becomes 10 and -1 becomes 0.
            // A null limit stays null, because both comparisons are false for null.
            if (DiscountLowerLimit < 0)
            {
                DiscountLowerLimit = 0;
            }
            if (DiscountLowerLimit > 10)
            {
                DiscountLowerLimit = 10;
            }
            THUser user = new THUser();
            user._id = HUser._id;
            // A user without a link code takes the current logged-in user's link code.
            user._link_code = HUser._link_code ?? User.GetUser()._link_code;
            user._user_id = HUser._user_id;
            user._name = HUser._name;
            user._password = HUser._password;
            user._dept_code = dept._dept_code;
            user._empl_no = HUser._empl_no;
            user._birthday = HUser._birthday;
            user._position_id = empl._empl_code;
            user._fingerprint = HUser._fingerprint;
            user._mobile = HUser._mobile;
            user._qq = HUser._qq;
            user._weixin = HUser._weixin;
            user._remark = HUser._remark;
            // A null _forbidden is sent as 0.
            user._forbidden = HUser._forbidden ?? 0;
            user._salesman = (Int16?)(IsSalesman ? 1 : 0);
            user._sex = (Int16?)(IsSex ? 0 : 1);
            user._allow_manual_price = (Int16?)(AllowManualPrice ? 1 : 0);
            user._discount_lower_limit = DiscountLowerLimit;
            // The scope is also stored back into HUser so the role rows below carry the same
            // _isLink value.
            HUser._isLink = (IsSingle ? 0 : 1);
            user._isLink = HUser._isLink;
            // In single scope of the link version, the logged-in user's hotel code takes priority
            // over the selected hotel, and an empty string is used when neither exists. In every
            // other case the logged-in user's hotel code is used as it is.
            if (HotelConnect.IsLinkHotelVesion() && !IsLink)
            {
                if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
                {
                    user._hotel_code = User.GetUser()._hotel_code;
                }
                else
                {
                    user._hotel_code = SeletHotel == null ? string.Empty : SeletHotel._hotel_code;
                }
            }
            else
            {
                user._hotel_code = User.GetUser()._hotel_code;
            }

            string saveResult = WareHouseConnect.UpdateorAddHUser(user);
            // Two service results are reported as failures, a save error and a duplicate account;
            // any other result counts as success.
            if (saveResult.Equals(Constants.ERROR0))
            {
                HUser.IsSuccess = false;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存失败" });
            }
            else if (saveResult.Equals(Constants.ERROR2))
            {
                HUser.IsSuccess = false;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "账号已存在" });
            }
            else
            {
                // Every role in the list is written: selected roles are added or updated and
                // unselected ones are deleted, using the role's _id as the record id. Their
                // returned strings do not affect IsSuccess.
                foreach (HRole role in this.RoleList)
                {
                    THUserRole userRole = new THUserRole()
                    {
                        _id = role._id,
                        _user_id = user._user_id,
                        _role_code = role._role_code,
                        _is_link_role = 0,
                        _creater = User.GetUser()._user_id,
                        _hotel_code = IsSingle ? user._hotel_code : User.GetUser()._link_code,
                    }; ;
                    // Overrides the 0 set in the initializer with the saved scope.
                    userRole._is_link_role = (Int16?)HUser._isLink;
                    if (role.IsSelected)
                    {
                        string c = WareHouseConnect.UpdateorAddHUserRole(userRole);
                    }
                    else
                    {
                        string c = WareHouseConnect.DeleteHUserRole(userRole);
                    }
                }
                HUser.IsSuccess = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存成功" });
            }
            return HUser.IsSuccess;
        }

        /// <summary>
        /// Trimming makes a string of only whitespace count as missing.
        /// </summary>
        private static bool IsStringMissing(string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
        #endregion

        #region public property
        public string ErrorTip { get { return _errorTip; } set { _errorTip = value; RaisePropertyChanged("ErrorTip"); } }
        public bool IsEdit { get { return _isEdit; } set { _isEdit = value; RaisePropertyChanged("IsEdit"); } }
        /// <summary>
        /// Never returns null: a missing user is replaced by an empty HUser that is kept in the
        /// field.
        /// </summary>
        public HUser HUser { get { return _hUser ?? (_hUser = new HUser()); } set { _hUser = value; RaisePropertyChanged("HUser"); } }
        /// <summary>
        /// Lazily creates an empty list, so Save can loop over it before any roles are loaded.
        /// </summary>
        public ObservableCollection<HRole> RoleList { get { return _roleList ?? (_roleList = new ObservableCollection<HRole>()); } set { _roleList = value; RaisePropertyChanged("RoleList"); } }
        /// <summary>
        /// Setting true clears IsSexGrid, whose setter stops there because its own value is false.
        /// Setting false clears nothing, so both flags can be false at once.
        /// </summary>
        public bool IsSex
        {
            get
            {
                return _isSex;
            }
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
        /// <summary>
        /// Mirror of IsSex: setting this true clears IsSex, and setting it false leaves IsSex
        /// unchanged.
        /// </summary>
        public bool IsSexGrid
        {
            get
            {
                return _isSexGrid;
            }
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
        /// <summary>
        /// The lazy default is assigned through the property, so it also raises EmplList.
        /// </summary>
        public ObservableCollection<THEmpl> EmplList { get { return _emplList ?? (EmplList = new ObservableCollection<THEmpl>()); } set { _emplList = value; RaisePropertyChanged("EmplList"); } }
        /// <summary>
        /// Never returns null, which is why Refresh and Save can read _empl_name without a null
        /// check.
        /// </summary>
        public THEmpl SelectEmpl { get { return _selectEmpl ?? (_selectEmpl = new THEmpl()); } set { _selectEmpl = value; RaisePropertyChanged("SelectEmpl"); } }
        public string ManualEmpl { get { return _manualEmpl; } set { _manualEmpl = value; RaisePropertyChanged("ManualEmpl"); } }

        /// <summary>
        /// Unlike RoleList, DeptList and HotelList stay null until Refresh assigns them.
        /// </summary>
        public ObservableCollection<HDepts> DeptList { get { return _deptList; } set { _deptList = value; RaisePropertyChanged("DeptList"); } }
        public ObservableCollection<THHotel> HotelList { get { return _hotelList; } set { _hotelList = value; RaisePropertyChanged("HotelList"); } }
        public THHotel SeletHotel { get { return _seletHotel; } set { _seletHotel = value; RaisePropertyChanged("SeletHotel"); } }
        public HDepts SelectDepts { get { return _selectDepts; } set { _selectDepts = value; RaisePropertyChanged("SelectDepts"); } }
        public string ManualDept { get { return _manualDept; } set { _manualDept = value; RaisePropertyChanged("ManualDept"); } }
        public bool IsSalesman { get { return _isSalesman; } set { _isSalesman = value; RaisePropertyChanged("IsSalesman"); } }
        public bool AllowManualPrice { get { return _AllowManualPrice; } set { _AllowManualPrice = value; RaisePropertyChanged("AllowManualPrice"); } }
        public float? DiscountLowerLimit { get { return _DiscountLowerLimit; } set { _DiscountLowerLimit = value; RaisePropertyChanged("DiscountLowerLimit"); } }
        public bool IsLink { get { return _IsLink; } set { _IsLink = value; RaisePropertyChanged("IsLink"); } }
        public bool IsSingle { get { return _IsSingle; } set { _IsSingle = value; RaisePropertyChanged("IsSingle"); } }
        public Visibility Displayenable { get { return _displayenable; } set { _displayenable = value; RaisePropertyChanged("Displayenable"); } }
        public Visibility Displaymdnable { get { return _displaymdnable; } set { _displaymdnable = value; RaisePropertyChanged("Displaymdnable"); } }
         #endregion

        #region navigation

        /// <summary>
        /// Accepts every navigation context without reading it.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
         
        }

        /// <summary>
        /// In the link version IsLink is set and then cleared again when the logged-in user has a
        /// hotel code; otherwise it is cleared. IsSingle and the lists are left untouched, so a
        /// Refresh call is needed to bring them in line.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var isLinkHotel = HotelConnect.IsLinkHotelVesion();
            if (isLinkHotel)
            {
                IsLink = true;
                _IsLink = true;
                if (!String.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    IsLink = false;
                    return;
                }
            }
            else
            {
                IsLink = false;
            }
            
         
        }
        #endregion


    }
}
