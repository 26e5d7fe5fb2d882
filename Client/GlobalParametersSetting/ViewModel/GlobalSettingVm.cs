/*
 * Drives the global-parameter screen: it queries system constants through
 * HotelConnect.SearchHSysConstant, filtered by the selected tab number _par and the search text,
 * and turns each result into an editor view model in VmCollection, chosen by _control_type. Every
 * loaded constant is watched through PropertyChanged; changes to its first or second value are
 * queued in _thSysConstants, with companion constants that some codes add. UpdateCommand validates
 * the queue, sends it in one BatchUpdateHSysConstant call and reloads on success. _par is shared
 * by the filter command, Refresh, FifterByName and the radio flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Microsoft.Practices.Unity;
using Common;
using Common.Command;
using Model.ServiceConnect;
using Common.Event;

namespace GlobalParametersSetting.ViewModel
{
    public class GlobalSettingVm : BaseViewModel
    {
        private IUnityContainer _unity;
        //传递过来的参数
        private int _par;

        /// <summary>
        /// The collection must exist before Refresh, which clears it first; with _par still 0 the
        /// first load uses the all-tabs query and selects the All radio.
        /// </summary>
        public GlobalSettingVm(IUnityContainer unity)
        {
            _unity = unity;
            this.DisPlayName = "全局参数设置";
            this.FifterCommand = new DelegateCommand<string>(ExcuteFifter);
            ThSysConstantsCollection = new ObservableCollection<THSysConstant>();
            Refresh();
        }

        /// <summary>
        /// The command parameter is a tab number, 0 meaning all tabs; it is kept in _par so later
        /// name searches and reloads stay on that tab.
        /// </summary>
        private void ExcuteFifter(string parameter)
        {
            // On a non-numeric parameter TryParse writes 0 into _par, so no query runs here but
            // the All radio is selected below and later searches use the all-tabs form.
            if (int.TryParse(parameter, out _par))
            {
                if (_par == 0)
                {
                    //如果参数等于零 就查询全部的全局参数
                    ThSysConstantsCollection.Clear();
                    var sysconsts = HotelConnect.SearchHSysConstant(new THSysConstant() { _name = SearchText, _isLink = 0 });
                    // The cleared collection is replaced by the one the service returns, so
                    // ConvertTemplate has to run afterwards to rebuild the editors from the new
                    // list.
                    ThSysConstantsCollection = sysconsts;
                    ConvertTemplate(ThSysConstantsCollection);
                }
                else
                {
                    //否则按过滤方式查询
                    //查询全局参数
                    ThSysConstantsCollection.Clear();
                    // This per-tab query leaves _isLink unset, unlike the all-tabs query above.
                    var q = new THSysConstant() { _parent_tab = _par, _name = SearchText };
                    var sysconsts = HotelConnect.SearchHSysConstant(q);
                    ThSysConstantsCollection = sysconsts;
                    ConvertTemplate(ThSysConstantsCollection);
                }

            }

            // Runs whether or not parsing succeeded, keeping the radio flags in step with _par.
            this.CalculateSelectRadio(_par);


        }


        public ICommand FifterCommand { get; set; }
        public ObservableCollection<THSysConstant> ThSysConstantsCollection { get; set; }

        /// <summary>
        /// Constants changed since the last successful save. Filter and search changes do not clear
        /// it, so edits made on one tab are still sent after switching to another.
        /// </summary>
        private List<THSysConstant> _thSysConstants = new List<THSysConstant>();
        /// <summary>
        /// Reloads with the current _par and SearchText; here the per-tab query also sets _isLink
        /// to 0.
        /// </summary>
        public void Refresh()
        {

            ThSysConstantsCollection.Clear();
            CalculateSelectRadio(_par);

            var sysconsts = HotelConnect.SearchHSysConstant(_par == 0 ?
                new THSysConstant() { _name = SearchText, _isLink = 0 }
                :
                new THSysConstant() { _parent_tab = _par, _name = SearchText, _isLink = 0 });
            ThSysConstantsCollection = sysconsts;
            ConvertTemplate(ThSysConstantsCollection);
        }

        /// <summary>
        /// Clears and refills the same VmCollection instance, so a view bound to it sees each
        /// change. It walks ThSysConstantsCollection, which every caller passes in.
        /// </summary>
        public void ConvertTemplate(ObservableCollection<THSysConstant> thSysConstants)
        {
            VmCollection.Clear();
            foreach (var s in ThSysConstantsCollection)
            {
                // Subscribed before the type check, so constants with an unmatched _control_type,
                // and the skipped M_HYJF checkbox, are still watched even without an editor.
                s.PropertyChanged += sysConstant_PropertyChanged;
                // Type codes map to editors: "1" ComBoxVm, "2" TextBoxVm, "3" DateTimeVm, "4"
                // ColorVm, "0" CheckBoxVm, "5" ShiftBusinessRptVM, "6" CheckBoxAndTextBoxVm; any
                // other code adds nothing.
                if (s._control_type == "1")
                {
                    VmCollection.Add(new ComBoxVm(s));
                }
                else if (s._control_type == "2")
                {
                    var textBoxVm = new TextBoxVm(s);
                    VmCollection.Add(textBoxVm);
                }
                else if (s._control_type == "3")
                {
                    VmCollection.Add(new DateTimeVm(s));
                }
                else if (s._control_type == "4")
                {
                    VmCollection.Add(new ColorVm(s));
                }
                else if (s._control_type == "0")//checkbox控件类型不显示 会员积分
                {
                    if (!s._code.Equals("M_HYJF"))
                    {
                        VmCollection.Add(new CheckBoxVm(s));
                    }
                }
                    //班次打印
                else if (s._control_type == "5")
                {
                    VmCollection.Add(new ShiftBusinessRptVM(s));
                }
                    //checkbox+textbox控件类型
                else if (s._control_type == "6")
                {
                    VmCollection.Add(new CheckBoxAndTextBoxVm(s));
                }
            }
        }

        /// <summary>
        /// Runs for each property change of a loaded constant. It stamps the current user's hotel
        /// code, queues the constant when the change names _first_value or _second_value, then
        /// applies per-code rules that read the constant's current values, whichever property
        /// changed.
        /// </summary>
        void sysConstant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var sysConst = sender as THSysConstant;
            if (sysConst == null)
            {
                return;
            }
            // A blank user hotel code leaves the constant's own _hotel_code unchanged.
            if (!string.IsNullOrWhiteSpace(User.GetUser()._hotel_code))
            {
                sysConst._hotel_code = User.GetUser()._hotel_code;
            }

            switch (e.PropertyName)
            {
                case "_first_value":
                    {
                        // Contains skips a constant already in the queue, so repeated edits of one
                        // constant queue it once.
                        if (!_thSysConstants.Contains(sysConst))
                        {
                            _thSysConstants.Add(sysConst);
                        }

                        break;
                    }
                case "_second_value":
                    {
                        if (!_thSysConstants.Contains(sysConst))
                        {
                            _thSysConstants.Add(sysConst);
                        }
                        break;
                    }

            }

            //房务中心开启时 需要生成一下两个全局参数
            if (sysConst._code == "FW-ZX" && sysConst._first_value == "1")
            {
                // With FW-ZX at "1", companions FW-CF and FW-TX are built anew on every call, with
                // the same hotel code, _first_value "0", tab 3, checkbox type "0" and _can_mod 1,
                // and queued for the next save.
                var thSys = new THSysConstant();
                thSys._hotel_code = sysConst._hotel_code;
                thSys._code = "FW-CF";
                thSys._name = "查房ok";
                thSys._type = "FW";
                thSys._first_value = "0";
                thSys._remark = "启用房务报ok房后才能结账退房";
                thSys._can_mod = 1;
                thSys._parent_tab = 3;
                thSys._sort = 1;
                thSys._control_type = "0";
                if (!_thSysConstants.Contains(thSys))
                {
                    _thSysConstants.Add(thSys);
                }

                var thSys1 = new THSysConstant();
                thSys1._hotel_code = sysConst._hotel_code;
                thSys1._code = "FW-TX";
                thSys1._name = "客人入住,房务中心提醒";
                thSys1._type = "FW";
                thSys1._first_value = "0";
                thSys1._remark = "启用房务报ok房后才能结账退房";
                thSys1._can_mod = 1;
                thSys1._parent_tab = 3;
                thSys1._sort = 1;
                thSys1._control_type = "0";
                if (!_thSysConstants.Contains(thSys1))
                {
                    _thSysConstants.Add(thSys1);
                }
            }
          
            if (sysConst._code == "FW-ZX" && sysConst._first_value == "0")
            {
                // The "0" branch builds the same two companions with _can_mod 0; any other FW-ZX
                // value queues neither.
                var thSys = new THSysConstant();
                thSys._hotel_code = sysConst._hotel_code;
                thSys._code = "FW-CF";
                thSys._name = "查房ok";
                thSys._type = "FW";
                thSys._first_value = "0";
                thSys._remark = "启用房务报ok房后才能结账退房";
                thSys._can_mod = 0;
                thSys._parent_tab = 3;
                thSys._sort = 1;
                thSys._control_type = "0";
                if (!_thSysConstants.Contains(thSys))
                {
                    _thSysConstants.Add(thSys);
                }

                var thSys1 = new THSysConstant();
                thSys1._hotel_code = sysConst._hotel_code;
                thSys1._code = "FW-TX";
                thSys1._name = "客人入住,房务中心提醒";
                thSys1._type = "FW";
                thSys1._first_value = "0";
                thSys1._remark = "启用房务报ok房后才能结账退房";
                thSys1._can_mod = 0;
                thSys1._parent_tab = 3;
                thSys1._sort = 1;
                thSys1._control_type = "0";
                if (!_thSysConstants.Contains(thSys1))
                {
                    _thSysConstants.Add(thSys1);
                }
            }
            //房间跨业增加时间设置
            if (sysConst._code == "QT_KYZZ" && sysConst._first_value == "1")
            {
                // QT_KYZZ at "1" queues C_ZKZZ on tab 1 with _first_value "01:00" and type "3",
                // the DateTimeVm editor, with _can_mod 1; the "0" branch below queues it with
                // _can_mod 0.
                var thSys = new THSysConstant();
                thSys._hotel_code = sysConst._hotel_code;
                thSys._code = "C_ZKZZ";
                thSys._name = "房间跨夜自动转住人脏时间设置";
                thSys._type = "QTCZ";
                thSys._first_value = "01:00";
                thSys._remark = "如：设定时间为00时20分，则凌晨00时20分自动将所有在住房间的房态置为住人脏";
                thSys._can_mod = 1;
                thSys._parent_tab = 1;
                thSys._sort = 1;
                thSys._control_type = "3";
                if (!_thSysConstants.Contains(thSys))
                {
                    _thSysConstants.Add(thSys);
                }
            }
            if (sysConst._code == "QT_KYZZ" && sysConst._first_value == "0")
            {
                var thSys = new THSysConstant();
                thSys._hotel_code = sysConst._hotel_code;
                thSys._code = "C_ZKZZ";
                thSys._name = "房间跨夜自动转住人脏时间设置";
                thSys._type = "QTCZ";
                thSys._first_value = "01:00";
                thSys._remark = "如：设定时间为00时20分，则凌晨00时20分自动将所有在住房间的房态置为住人脏";
                thSys._can_mod = 0;
                thSys._parent_tab = 1;
                thSys._sort = 1;
                thSys._control_type = "3";
                if (!_thSysConstants.Contains(thSys))
                {
                    _thSysConstants.Add(thSys);
                }
            }
            //入住交班模式
            if (sysConst._code == "P-ZCJ")
            {
                // _can_mod follows the P-ZCJ value: "1" gives 1, any other value, null included,
                // gives 0. Update then requires _second_value whenever this is "1".
                if (sysConst._first_value == "1")
                {
                    //允许交班时修改
                    sysConst._can_mod = 1;
                }
                else
                {
                    //不允许交班时修改
                    sysConst._can_mod = 0;
                }
            }
        }

        #region 更新命令
        private RelayCommand _updateCommand;
        /// <summary>
        /// Created on first read and reused; CanSave returns true, so the command is always
        /// enabled.
        /// </summary>
        public ICommand UpdateCommand
        {
            get
            {
                return _updateCommand ?? (_updateCommand = new RelayCommand(param => this.Update(), param => this.CanSave));
            }
        }

        /// <summary>
        /// Validates the queued constants and saves them in one call only when every check passes.
        /// Checks pick entries by _name or _code; the first failing rule, in the order tested below
        /// starting with the P-ZCJ note, shows its message and returns, saving nothing and keeping
        /// the queue for correction.
        /// </summary>
        private void Update()
        {
            // This array snapshot is what gets sent; it holds the same constant objects as the
            // queue.
            var list = new THSysConstant[_thSysConstants.Count];
            _thSysConstants.CopyTo(list);
            // Numeric rules use Isnumber, so "12" passes while "12.5" or "abc" fails.
            var badDepositAmounts = _thSysConstants.Where(p =>
            {
                return (p._name.Equals("催押金金额") && !Isnumber(p._first_value));
            }).ToList();
            var badDepositReminders = _thSysConstants.Where(p =>
            {
                return (p._name.Equals("催押提醒") && !Isnumber(p._first_value));
            }).ToList();
            var badBookingCancelTimes = _thSysConstants.Where(c =>
                {
                    return (c._name.Equals("客房预订取消时间") && !Isnumber(c._first_value));
                }
                ).ToList();
            var badHourlyReminderTimes = _thSysConstants.Where(c =>
                {
                    return (c._name.Equals("钟点房自动提醒时间") && !Isnumber(c._first_value));
                }
                ).ToList();
            // The limit is inclusive: a 256-character value passes, 257 fails.
            var tooLongDepositNotes = _thSysConstants.Where(c =>
                {
                    return (c._name.Equals("押金单信息") && c._first_value.Length > 256);
                }
                ).ToList();
            // A non-empty _second_value is needed only while P-ZCJ is "1"; with "0" an empty note
            // is accepted.
            var missingShiftNotes = _thSysConstants.Where(c =>
            {
                return (c._code == "P-ZCJ" && c._first_value == "1" && string.IsNullOrEmpty(c._second_value));//如果按班次定义 则 补充说明不允许为空
            }).ToList();
            if (missingShiftNotes.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "开启此功能必须填写说明" });
                return;
            }

            if (tooLongDepositNotes.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "押金单信息最多能输入256个字符" });
                return;
            }

            if (badBookingCancelTimes.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "客房预订取消时间需为数字" });
                return;
            }
            if (badHourlyReminderTimes.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "钟点房自动提醒时间需为数字" });
                return;
            }
            if (badDepositReminders.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "催押提醒需为数字" });
                return;
            }

            if (badDepositAmounts.Count > 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "催押金金额需为数字" });
                return;
            }

            var flag = HotelConnect.BatchUpdateHSysConstant(list);
            
                // The queue is cleared only after the service reports success.
                if (flag)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存成功" });
                    _thSysConstants.Clear();

                }
            
            // On failure the queue is kept, so saving again resends the same constants plus any
            // newer edits.
            if (!flag)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存失败" });
                return;
            }
            // Reloads from the server after a successful save.
            Refresh();
        }

        /// <summary>
        /// A text counts as a number when Convert.ToInt32 accepts it: "42" and "-3" pass; "4.5",
        /// "abc" and the overflowing "99999999999" fail. Convert.ToInt32 turns a null text into 0,
        /// so null passes.
        /// </summary>
        private bool Isnumber(string text)
        {
            try
            {
                Convert.ToInt32(text);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region 查询
        private string _searchText;

        /// <summary>
        /// 查询文字
        /// </summary>
        public string SearchText
        {
            // Empty text reads as null, so an emptied search box sends a null _name rather than an
            // empty one.
            get
            {

                if (string.IsNullOrEmpty(_searchText))
                {
                    return null;
                }
                return _searchText;
            }
            set
            {
                _searchText = value;
                this.RaisePropertyChanged("SearchText");
                // Each text change runs a new search at once on the current tab.
                FifterByName(SearchText);
            }
        }

        /// <summary>
        /// 根据参数名查询
        /// </summary>
        /// <param name="name"></param>
        public void FifterByName(string name)
        {
            // Searches by name within the selected tab, or across all tabs when _par is 0; it
            // leaves the radio flags and the queue alone.
            THSysConstant con = new THSysConstant() { _name = name };
            if (_par != 0)
            {
                con._parent_tab = _par;
            }
            con._isLink = 0;
            ThSysConstantsCollection = HotelConnect.SearchHSysConstant(con);

            ConvertTemplate(ThSysConstantsCollection);
        }
        #endregion


        /// <summary>
        /// 计算改变radio状态的值
        /// </summary>
        /// <param name="selectPar"></param>
        private void CalculateSelectRadio(int selectPar)
        {
            // Exactly one flag is set for tab numbers 0 to 5; any other number leaves every flag
            // as it was.
            switch (selectPar)
            {
                case 0:
                    {
                        this.AllRadio = true;
                        this.FrontRadio = false;
                        this.FinRadio = false;
                        this.RoomsRadio = false;
                        this.OtherRadio = false;
                        this.MemberRadio = false;
                        break;
                    }
                case 1:
                    {
                        this.AllRadio = false;
                        this.FrontRadio = true;
                        this.FinRadio = false;
                        this.RoomsRadio = false;
                        this.OtherRadio = false;
                        this.MemberRadio = false;
                        break;
                    }
                case 2:
                    {
                        this.AllRadio = false;
                        this.FrontRadio = false;
                        this.FinRadio = true;
                        this.RoomsRadio = false;
                        this.OtherRadio = false;
                        this.MemberRadio = false;
                        break;
                    }
                case 3:
                    {
                        this.AllRadio = false;
                        this.FrontRadio = false;
                        this.FinRadio = false;
                        this.RoomsRadio = true;
                        this.OtherRadio = false;
                        this.MemberRadio = false;
                        break;
                    }
                case 4:
                    {
                        this.AllRadio = false;
                        this.FrontRadio = false;
                        this.FinRadio = false;
                        this.RoomsRadio = false;
                        this.OtherRadio = true;
                        this.MemberRadio = false;
                        break;
                    }
                case 5:
                    {
                        this.AllRadio = false;
                        this.FrontRadio = false;
                        this.FinRadio = false;
                        this.RoomsRadio = false;
                        this.OtherRadio = false;
                        this.MemberRadio = true;
                        break;
                    }
            }
        }
        #region --点击radio按钮 Property
        /// <summary>
        /// All six flags start true; the constructor's Refresh calls CalculateSelectRadio(0),
        /// leaving only AllRadio set.
        /// </summary>
        private bool _allRadio = true;
        public bool AllRadio
        {
            get { return _allRadio; }
            set
            {
                _allRadio = value;
                this.RaisePropertyChanged("AllRadio");
            }
        }
        private bool _frontRadio = true;
        public bool FrontRadio
        {
            get { return _frontRadio; }
            set
            {
                _frontRadio = value;
                this.RaisePropertyChanged("FrontRadio");
            }
        }
        private bool _finRadio = true;
        public bool FinRadio
        {
            get { return _finRadio; }
            set
            {
                _finRadio = value;
                this.RaisePropertyChanged("FinRadio");
            }
        }
        private bool _roomsRadio = true;
        public bool RoomsRadio
        {
            get { return _roomsRadio; }
            set
            {
                _roomsRadio = value;
                this.RaisePropertyChanged("RoomsRadio");
            }
        }
        private bool _otherRadio = true;
        public bool OtherRadio
        {
            get { return _otherRadio; }
            set
            {
                _otherRadio = value;
                this.RaisePropertyChanged("OtherRadio");
            }
        }
        private bool _memberRadio = true;
        public bool MemberRadio
        {
            get { return _memberRadio; }
            set
            {
                _memberRadio = value;
                this.RaisePropertyChanged("MemberRadio");
            }
        }
        #endregion


        public bool CanSave
        {
            get
            {
                return true;
            }
        }

        private ObservableCollection<BaseViewModel> _vmCollection;


        /// <summary>
        /// 各类型数据集合
        /// </summary>
        public ObservableCollection<BaseViewModel> VmCollection
        {
            // Created on first read; ConvertTemplate refills this instance rather than assigning a
            // new one.
            get { return _vmCollection ?? (_vmCollection = new ObservableCollection<BaseViewModel>()); }
            set
            {
                _vmCollection = value;
                this.RaisePropertyChanged("VmCollection");
            }
        }

    }
}
