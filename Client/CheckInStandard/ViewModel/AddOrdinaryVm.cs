/*
 * Backs the form for adding or editing an ordinary-room charging standard, held in a THStandard
 * that the view edits through the flags, selections, hour/minute pickers and visibility properties
 * here. Refresh either creates a blank THStandard with default selections or, when one was
 * assigned beforehand, copies its stored codes and times into these properties through
 * RenderToView. Many setters cascade: choosing a checkout mode clears the other two and shows,
 * hides, enables or forces the dependent billing selections, and each billing selection decides
 * which time or duration input is visible. On save, ValPutInError checks the inputs and writes the
 * UI state back into ThStandard as codes and DateTime values; the entity then goes to the hotel
 * service, and success raises an "ordinary" notification that leaves the form.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using System.Windows.Input;
using Model;
using Model.HotelService;
using Common;
using Common.Command;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism;
using Model.HotelModels;
using Model.ServiceConnect;


namespace CheckInStandard.ViewModel
{
    /// <summary>
    /// 普通房标准
    /// </summary>
    public class AddOrdinaryVm : BaseViewModel
    {
        /// <summary>
        /// 普通房标准实体
        /// </summary>
        private THStandard _thStandard;
        /// <summary>
        /// The entity this form edits. Setters and validation read it directly, so it must be
        /// assigned, by the caller or by Refresh, before AddFeeMode is set to BillType "1" or Save
        /// runs.
        /// </summary>
        public THStandard ThStandard
        {
            get { return _thStandard; }
            set
            {
                _thStandard = value;
                RaisePropertyChanged("ThStandard");
            }
        }

        /// <summary>
        /// 时间控制按钮
        /// </summary>
        private bool _FixTimeOutMode = true;
        /// <summary>
        /// One of three mutually exclusive checkout modes, with Hour24OutMode and
        /// CustomizedOutMode. Only setting true has side effects: it clears the other two, shows
        /// the standard charging panel and enables both full-day selectors. The other setters do
        /// nothing on false but store and notify, so there is no setter loop. The field starts true
        /// without running the setter, so the visibilities and flags it drives keep their own
        /// initial values until a mode is assigned.
        /// </summary>
        public bool FixTimeOutMode { 
            get { return _FixTimeOutMode; } 
                set {
                    _FixTimeOutMode= value; 
                    if (_FixTimeOutMode)
                    {
                        Hour24OutMode = false;
                        CustomizedOutMode = false;
                        StandardChargingVisibility = Visibility.Visible;
                        CustomizedChargingVisibility = Visibility.Collapsed;    
                        AddFullDayIsEnabled = true;
                        AddSecondConfirmIsEnabled = true;                    
                    }
                    RaisePropertyChanged("FixTimeOutMode"); 
                }
        }
        private bool _Hour24OutMode;
        /// <summary>
        /// Setting true selects 24-hour checkout. It clears the other two modes, shows the standard
        /// charging panel, and forces both the add-full-day and second-confirm selections to
        /// BillType "2" (duration based). It also disables both selectors so they cannot be
        /// changed. Setting false only stores the value. The forced selections stay at "2", and the
        /// selectors are enabled again only when the fixed-time or customised setter runs.
        /// </summary>
        public bool Hour24OutMode
        {
            get { return _Hour24OutMode; }
            set
            {
                _Hour24OutMode = value;
                if (_Hour24OutMode)
                {
                    CustomizedOutMode = false;
                    FixTimeOutMode= false;
                    StandardChargingVisibility = Visibility.Visible;
                    CustomizedChargingVisibility = Visibility.Collapsed;
                    AddFullDayFeeMode = AddFullDayFeeModeList.FirstOrDefault(x => x.BillType == "2");
                    AddFullDayIsEnabled = false;
                    AddSecondConfirmFullMode = AddSecondConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                    AddSecondConfirmIsEnabled = false;
                }
                RaisePropertyChanged("Hour24OutMode");
            }
        }
        private bool _CustomizedOutMode;
        /// <summary>
        /// Setting true selects customised checkout. It clears the other modes and swaps panels so
        /// that only the customised charging part is visible. In this mode ValPutInError skips the
        /// start-time, full-day and charge-way checks and nulls those fields.
        /// </summary>
        public bool CustomizedOutMode
        {
            get { return _CustomizedOutMode; }
            set
            {
                _CustomizedOutMode = value;
                if (_CustomizedOutMode)
                {
                    Hour24OutMode = false;
                    FixTimeOutMode = false;
                    StandardChargingVisibility = Visibility.Collapsed;
                    CustomizedChargingVisibility = Visibility.Visible;
                    AddFullDayIsEnabled = true;
                    AddSecondConfirmIsEnabled = true;                 
                }
                RaisePropertyChanged("CustomizedOutMode");
            }
        }


        /// <summary>
        /// 加收费用
        /// </summary>
        private ObservableCollection<BillingType> _AddFeeModeList = new ObservableCollection<BillingType> {new BillingType(){BillType = "1", TypeName = Constants.HOUR} ,new BillingType(){BillType = "2", TypeName = Constants.HALFDAY}} ;
        /// <summary>
        /// Choices for the extra-fee mode, "1" by the hour and "2" by the half day. BillType is the
        /// value the code matches on and the value ValPutInError copies into _charge_way.
        /// </summary>
        public ObservableCollection<BillingType> AddFeeModeList
        {
            get { return _AddFeeModeList; }
            set
            {
                _AddFeeModeList = value;
                RaisePropertyChanged("AddFeeModeList");
            }
        }
        private BillingType _AddFeeMode;
        /// <summary>
        /// Selecting hourly ("1") shows the cap option and loads IsAddFeeTop from
        /// ThStandard._is_top_flag: 1 gives true and any other value gives false. ThStandard must
        /// be non-null for this branch. Selecting half-day ("2") hides the option but leaves
        /// IsAddFeeTop as it was. A null selection only stores and notifies.
        /// </summary>
        public BillingType AddFeeMode
        {
            get { return _AddFeeMode; }
            set
            {
                _AddFeeMode = value;
                if (_AddFeeMode != null)
                {
                    if (_AddFeeMode.BillType == "1")
                    {
                        AddFeeTopVisibility = Visibility.Visible;
                        if (ThStandard._is_top_flag == 1)
                        {
                            IsAddFeeTop = true;
                        }
                        else
                        {
                            IsAddFeeTop = false;
                        }
                    }
                    else if (_AddFeeMode.BillType == "2")
                    {
                        AddFeeTopVisibility = Visibility.Collapsed;
                    }
                }
                RaisePropertyChanged("AddFeeMode");
            }
        }

        /// <summary>
        /// 加收费用是否顶格
        /// </summary>
        private Visibility _AddFeeTopVisibility;
        /// <summary>
        /// Shows or hides the cap option. Like every Visibility field in this class, it starts at
        /// the enum default, Visible, until a setter assigns it.
        /// </summary>
        public Visibility AddFeeTopVisibility
        {
            get { return _AddFeeTopVisibility; }
            set
            {
                _AddFeeTopVisibility = value;
                RaisePropertyChanged("AddFeeTopVisibility");
            }
        }

        /// <summary>
        /// 加收全日租
        /// </summary>
        private ObservableCollection<BillingType> _AddFullDayFeeModeList = new ObservableCollection<BillingType> {new BillingType(){BillType = "1", TypeName = Constants.FIXEDTIME} ,new BillingType(){BillType = "2", TypeName = Constants.OVEROUTTIME}} ;
        /// <summary>
        /// Choices for when the extra full-day charge applies: "1" at a fixed clock time taken from
        /// OverHour/OverMin, or "2" after a length of time past checkout, stored in _full_length.
        /// </summary>
        public ObservableCollection<BillingType> AddFullDayFeeModeList
        {
            get { return _AddFullDayFeeModeList; }
            set
            {
                _AddFullDayFeeModeList = value;
                RaisePropertyChanged("AddFullDayFeeModeList");
            }
        }
        private BillingType _AddFullDayFeeMode;
        /// <summary>
        /// Shows either the clock-time inputs or the duration input, matching the selection.
        /// ValPutInError reads BillType from here to decide whether _full_time or _full_length is
        /// kept.
        /// </summary>
        public BillingType AddFullDayFeeMode
        {
            get { return _AddFullDayFeeMode; }
            set
            {
                _AddFullDayFeeMode = value;
                if (_AddFullDayFeeMode != null)
                {
                    if (_AddFullDayFeeMode.BillType == "1")
                    {
                        FullDayAddTimeVisibility = Visibility.Visible;
                        FullDayAddDurationVisibility = Visibility.Collapsed;
                    }
                    else if (_AddFullDayFeeMode.BillType == "2")
                    {
                        FullDayAddTimeVisibility = Visibility.Collapsed;
                        FullDayAddDurationVisibility = Visibility.Visible;
                    }
                }
                RaisePropertyChanged("AddFullDayFeeMode");
            }
        }


        /// <summary>
        /// 收费方式是否顶格
        /// </summary>
        private bool _IsAddFeeTop = true;
        /// <summary>
        /// Bound to the cap checkbox. ValPutInError writes it back as _is_top_flag 1 or 0 whatever
        /// fee mode is selected, even when the checkbox is hidden.
        /// </summary>
        public bool IsAddFeeTop
        {
            get { return _IsAddFeeTop; }
            set
            {
                _IsAddFeeTop = value;
                RaisePropertyChanged("IsAddFeeTop");
            }
        }



        /// <summary>
        /// 加收全日租时间(点)
        /// </summary>
        private Visibility _FullDayAddTimeVisibility;
        /// <summary>
        /// Visible only while AddFullDayFeeMode is "1"; only that setter changes it.
        /// </summary>
        public Visibility FullDayAddTimeVisibility
        {
            get { return _FullDayAddTimeVisibility; }
            set
            {
                _FullDayAddTimeVisibility = value;
                RaisePropertyChanged("FullDayAddTimeVisibility");
            }
        }

        /// <summary>
        /// 加收全日租时长
        /// </summary>
        private Visibility _FullDayAddDurationVisibility;
        /// <summary>
        /// Visible only while AddFullDayFeeMode is "2", the mirror of FullDayAddTimeVisibility.
        /// </summary>
        public Visibility FullDayAddDurationVisibility
        {
            get { return _FullDayAddDurationVisibility; }
            set
            {
                _FullDayAddDurationVisibility = value;
                RaisePropertyChanged("FullDayAddDurationVisibility");
            }
        }

        /// <summary>
        /// 标准计费
        /// </summary>
        private Visibility _StandardChargingVisibility;
        /// <summary>
        /// Set only by the three mode setters: Visible for fixed-time and 24-hour checkout,
        /// Collapsed for customised.
        /// </summary>
        public Visibility StandardChargingVisibility
        {
            get { return _StandardChargingVisibility; }
            set
            {
                _StandardChargingVisibility = value;
                RaisePropertyChanged("StandardChargingVisibility");
            }
        }

        /// <summary>
        /// 自定义计费
        /// </summary>
        private Visibility _CustomizedChargingVisibility;
        /// <summary>
        /// The counterpart of StandardChargingVisibility: Visible only in customised mode.
        /// </summary>
        public Visibility CustomizedChargingVisibility
        {
            get { return _CustomizedChargingVisibility; }
            set
            {
                _CustomizedChargingVisibility = value;
                RaisePropertyChanged("CustomizedChargingVisibility");
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        private int _Height = 40;
        /// <summary>
        /// A bound value starting at 40; nothing in this class changes it.
        /// </summary>
        public int Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// 加收全日租是否可用
        /// </summary>
        private bool _AddFullDayIsEnabled = true;
        /// <summary>
        /// False only after Hour24OutMode has forced the full-day selection. The fixed-time and
        /// customised setters turn it back on.
        /// </summary>
        public bool AddFullDayIsEnabled
        {
            get { return _AddFullDayIsEnabled; }
            set
            {
                _AddFullDayIsEnabled = value;
                RaisePropertyChanged("AddFullDayIsEnabled");
            }
        }


        /// <summary>
        /// 第二次确定全日房费模式
        /// </summary>
        private ObservableCollection<BillingType> _AddSecondConfirmFullModeList = new ObservableCollection<BillingType> { new BillingType() { BillType = "1", TypeName = Constants.FIXEDTIME }, new BillingType() { BillType = "2", TypeName = Constants.OVEROUTTIME } };
        /// <summary>
        /// Same two choices as the full-day list: "1" uses the clock time from
        /// SecondHour/SecondMin, and "2" uses _second_confirm_full_length.
        /// </summary>
        public ObservableCollection<BillingType> AddSecondConfirmFullModeList
        {
            get { return _AddSecondConfirmFullModeList; }
            set
            {
                _AddSecondConfirmFullModeList = value;
                RaisePropertyChanged("AddSecondConfirmFullModeList");
            }
        }
        private BillingType _AddSecondConfirmFullMode;
        /// <summary>
        /// Shows either the clock-time pickers or the duration input for the second confirm time. A
        /// null selection changes neither visibility.
        /// </summary>
        public BillingType AddSecondConfirmFullMode
        {
            get { return _AddSecondConfirmFullMode; }
            set
            {
                _AddSecondConfirmFullMode = value;
                if (_AddSecondConfirmFullMode != null)
                {
                    if (_AddSecondConfirmFullMode.BillType == "1")
                    {
                        SecondConfirmFullTimeVisibility = Visibility.Visible;
                        SecondConfirmFullDurationVisibility = Visibility.Collapsed;
                    }
                    else if (_AddSecondConfirmFullMode.BillType == "2")
                    {
                        SecondConfirmFullTimeVisibility = Visibility.Collapsed;
                        SecondConfirmFullDurationVisibility = Visibility.Visible;
                    }
                }
                RaisePropertyChanged("AddSecondConfirmFullMode");
            }
        }

        /// <summary>
        /// 第二次确定全日房费时间
        /// </summary>
        private Visibility _SecondConfirmFullTimeVisibility;
        public Visibility SecondConfirmFullTimeVisibility
        {
            get { return _SecondConfirmFullTimeVisibility; }
            set
            {
                _SecondConfirmFullTimeVisibility = value;
                RaisePropertyChanged("SecondConfirmFullTimeVisibility");
            }
        }

        /// <summary>
        /// 第二次确定全日房费时长
        /// </summary>
        private Visibility _SecondConfirmFullDurationVisibility;
        public Visibility SecondConfirmFullDurationVisibility
        {
            get { return _SecondConfirmFullDurationVisibility; }
            set
            {
                _SecondConfirmFullDurationVisibility = value;
                RaisePropertyChanged("SecondConfirmFullDurationVisibility");
            }
        }

        /// <summary>
        /// 第二次选择模式是否可用
        /// </summary>
        private bool _AddSecondConfirmIsEnabled = true;
        /// <summary>
        /// Disabled together with AddFullDayIsEnabled by 24-hour mode, and re-enabled by the other
        /// two modes.
        /// </summary>
        public bool AddSecondConfirmIsEnabled
        {
            get { return _AddSecondConfirmIsEnabled; }
            set
            {
                _AddSecondConfirmIsEnabled = value;
                RaisePropertyChanged("AddSecondConfirmIsEnabled");
            }
        }

        /// <summary>
        /// 第一次确定全日房费模式
        /// </summary>
        private ObservableCollection<BillingType> _AddFirstConfirmFullModeList = new ObservableCollection<BillingType> { new BillingType() { BillType = "1", TypeName = Constants.FIXEDTIME }, new BillingType() { BillType = "2", TypeName = Constants.CHECKINAFTER } };
        /// <summary>
        /// Choice "1" is a fixed time from FirstHour/FirstMin. Choice "2" is labelled with
        /// Constants.CHECKINAFTER and stored in _first_confirm_full_length. Unlike the other two
        /// full-day selections, 24-hour mode neither forces nor disables this one.
        /// </summary>
        public ObservableCollection<BillingType> AddFirstConfirmFullModeList
        {
            get { return _AddFirstConfirmFullModeList; }
            set
            {
                _AddFirstConfirmFullModeList = value;
                RaisePropertyChanged("AddFirstConfirmFullModeList");
            }
        }
        private BillingType _AddFirstConfirmFullMode;
        /// <summary>
        /// Shows either the clock-time pickers or the duration input for the first confirm time,
        /// following the same pattern as the other full-day selections.
        /// </summary>
        public BillingType AddFirstConfirmFullMode
        {
            get { return _AddFirstConfirmFullMode; }
            set
            {
                _AddFirstConfirmFullMode = value;
                if (_AddFirstConfirmFullMode != null)
                {
                    if (_AddFirstConfirmFullMode.BillType == "1")
                    {
                        FirstConfirmFullTimeVisibility = Visibility.Visible;
                        FirstConfirmFullDurationVisibility = Visibility.Collapsed;
                    }
                    else if (_AddFirstConfirmFullMode.BillType == "2")
                    {
                        FirstConfirmFullTimeVisibility = Visibility.Collapsed;
                        FirstConfirmFullDurationVisibility = Visibility.Visible;
                    }
                }
                RaisePropertyChanged("AddFirstConfirmFullMode");
            }
        }

        /// <summary>
        /// 第一次确定全日房费时间
        /// </summary>
        private Visibility _FirstConfirmFullTimeVisibility;
        public Visibility FirstConfirmFullTimeVisibility
        {
            get { return _FirstConfirmFullTimeVisibility; }
            set
            {
                _FirstConfirmFullTimeVisibility = value;
                RaisePropertyChanged("FirstConfirmFullTimeVisibility");
            }
        }

        /// <summary>
        /// 第一次确定全日房费时长
        /// </summary>
        private Visibility _FirstConfirmFullDurationVisibility;
        public Visibility FirstConfirmFullDurationVisibility
        {
            get { return _FirstConfirmFullDurationVisibility; }
            set
            {
                _FirstConfirmFullDurationVisibility = value;
                RaisePropertyChanged("FirstConfirmFullDurationVisibility");
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        private RelayCommand _cannelCommand;
        /// <summary>
        /// Created on first read and then cached. It can always execute.
        /// </summary>
        public ICommand CannelCommand
        {
            get
            {
                return _cannelCommand ?? (_cannelCommand = new RelayCommand((param) =>
                {
                    Cannel();
                }, (param) =>
                {
                    return true;
                }));
            }
        }
        /// <summary>
        /// Raises the same "ordinary" notification as a successful save but calls no service, so
        /// values already bound into ThStandard are not sent.
        /// </summary>
        private void Cannel()
        {
            OnNotfityViewEvent(new ShowEventArgs("ordinary"));
        }
        /// <summary>
        /// 保存命令
        /// </summary>
        private RelayCommand _saveCommand;
        /// <summary>
        /// Cached like CannelCommand. Its can-execute check returns CanSave, which is always true,
        /// so the button is never disabled and all checking happens in ValPutInError when the
        /// command runs.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand((param) =>
                {
                    Save();
                },(param)=>
                {
                    return CanSave;
                }));
            }
        }
        public bool CanSave
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Does no work. State comes from the field initializers and from Refresh, which the caller
        /// runs after optionally assigning ThStandard.
        /// </summary>
        public AddOrdinaryVm()
        {
        
        }
        /// <summary>
        /// 添加(添加)普通房标准
        /// </summary> 
        public void Refresh()
        {
            // An already assigned ThStandard is loaded for editing. With none, a new entity is
            // created and every selection defaults to BillType "2": half-day fee, and
            // duration-based full-day and confirm times. ThStandard is assigned first because the
            // AddFeeMode setter may read it. Each default selection also sets its matching
            // visibilities through its setter.
            if (ThStandard != null)
            {
                RenderToView();
            }
            else
            {
                ThStandard = new THStandard();
                AddFeeMode = AddFeeModeList.FirstOrDefault(x => x.BillType == "2");
                AddFullDayFeeMode = AddFullDayFeeModeList.FirstOrDefault(x => x.BillType == "2");
                AddSecondConfirmFullMode = AddSecondConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                AddFirstConfirmFullMode = AddFirstConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
            }
           
        }

        /// <summary>
        /// Maps stored codes back to UI state in a fixed order: checkout mode, full-day mode, first
        /// and second confirm modes, charge way, then cap flag. Stored times become two-digit
        /// strings that match the picker lists; for example, a _out_time at 9:05 gives OutHour "09"
        /// and OutMin "05". Unknown or null codes fall back to fixed-time checkout and
        /// duration-based ("2") selections.
        /// </summary>
        private void RenderToView()
        {
           
            // Code "1" also reloads the checkout clock time when one is stored. For codes "2" and
            // "3", the other modes are set false explicitly, which the true setter has already
            // done. Any other value, including null, means fixed-time checkout with the
            // OutHour/OutMin already held, which is 14:00 on a fresh instance.
            switch (ThStandard._out_room_model)
            {
                case "1":
                    FixTimeOutMode = true;
                    if (ThStandard._out_time != null)
                    {
                        DateTime outTime = Convert.ToDateTime(ThStandard._out_time);
                        OutHour = outTime.Hour >= 10 ? outTime.Hour.ToString() : "0" + outTime.Hour.ToString();
                        OutMin = outTime.Minute >= 10 ? outTime.Minute.ToString() : "0" + outTime.Minute.ToString();
                    }
                    break;
                case "2":
                    Hour24OutMode = true;
                    CustomizedOutMode = false;
                    FixTimeOutMode =false;
                    break;
                case "3":
                    Hour24OutMode = false;
                    CustomizedOutMode = true;
                    FixTimeOutMode = false;
                    break;
                default:
                    Hour24OutMode = false;
                    CustomizedOutMode = false;
                    FixTimeOutMode = true;
                    break;
            }
            // Code "1" fills OverHour/OverMin from a stored _full_time. Only the default branch
            // seeds 18:00, so after code "2" the pickers stay null on a fresh instance, and
            // validation will require them if the user later switches to "1".
            switch (ThStandard._full_model)
            {
                case "1":
                    AddFullDayFeeMode = AddFullDayFeeModeList.FirstOrDefault(x => x.BillType == "1");
                    if (ThStandard._full_time != null)
                    {
                        DateTime fullTime = Convert.ToDateTime(ThStandard._full_time);
                        OverHour = fullTime.Hour >= 10 ? fullTime.Hour.ToString() : "0" + fullTime.Hour.ToString();
                        OverMin = fullTime.Minute >= 10 ? fullTime.Minute.ToString() : "0" + fullTime.Minute.ToString();
                    }
                    break;
                case "2":
                    AddFullDayFeeMode = AddFullDayFeeModeList.FirstOrDefault(x => x.BillType == "2");
                    break;
                default:
                    AddFullDayFeeMode = AddFullDayFeeModeList.FirstOrDefault(x => x.BillType == "2");
                    OverHour = "18";
                    OverMin = "00";
                    break;
            }
            // Same mapping as the full-day mode but with no seeded default time:
            // FirstHour/FirstMin change only when mode "1" has a stored time.
            switch (ThStandard._first_confirm_full_mode)
            {
                case "1":
                    AddFirstConfirmFullMode = AddFirstConfirmFullModeList.FirstOrDefault(x => x.BillType == "1");
                    if (ThStandard._first_confirm_full_time != null)
                    {
                        DateTime fullFirstTime = Convert.ToDateTime(ThStandard._first_confirm_full_time);
                        FirstHour = fullFirstTime.Hour >= 10 ? fullFirstTime.Hour.ToString() : "0" + fullFirstTime.Hour.ToString();
                        FirstMin = fullFirstTime.Minute >= 10 ? fullFirstTime.Minute.ToString() : "0" + fullFirstTime.Minute.ToString();
                    }
                    break;
                case "2":
                    AddFirstConfirmFullMode = AddFirstConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                    break;
                default:
                    AddFirstConfirmFullMode = AddFirstConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                    break;
            }
            // Mirrors the first-confirm mapping for the second confirm time and its
            // SecondHour/SecondMin pickers.
            switch (ThStandard._second_confirm_full_mode)
            {
                case "1":
                    AddSecondConfirmFullMode = AddSecondConfirmFullModeList.FirstOrDefault(x => x.BillType == "1");
                    if (ThStandard._second_confirm_full_time != null)
                    {
                        DateTime fullFirstTime = Convert.ToDateTime(ThStandard._second_confirm_full_time);
                        SecondHour = fullFirstTime.Hour >= 10 ? fullFirstTime.Hour.ToString() : "0" + fullFirstTime.Hour.ToString();
                        SecondMin = fullFirstTime.Minute >= 10 ? fullFirstTime.Minute.ToString() : "0" + fullFirstTime.Minute.ToString();
                    }
                    break;
                case "2":
                    AddSecondConfirmFullMode = AddSecondConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                    break;
                default:
                    AddSecondConfirmFullMode = AddSecondConfirmFullModeList.FirstOrDefault(x => x.BillType == "2");
                    break;
            }
            // Setting AddFeeMode to "1" already shows the cap option and loads IsAddFeeTop from
            // the flag; the explicit true after it is then overridden by the cap-flag check below
            // when the flag is 0 or 1. Example: with _charge_way "1" and _is_top_flag 0, the
            // setter gives false, the explicit assignment gives true, and the final check gives
            // false.
            switch (ThStandard._charge_way)
            {
                case "1":
                    AddFeeMode = AddFeeModeList.FirstOrDefault(x => x.BillType == "1");
                    AddFeeTopVisibility = Visibility.Visible;
                    IsAddFeeTop = true;
                    break;
                case "2":
                    AddFeeMode = AddFeeModeList.FirstOrDefault(x => x.BillType == "2");
                    AddFeeTopVisibility = Visibility.Collapsed;
                    break;
                default:
                    AddFeeMode = AddFeeModeList.FirstOrDefault(x => x.BillType == "2");
                    AddFeeTopVisibility = Visibility.Collapsed;
                    break;
            }
            // Only 1 and 0 are mapped. Any other value leaves IsAddFeeTop at whatever the
            // charge-way step or an earlier state left.
            if (ThStandard._is_top_flag == 1)
            {
                IsAddFeeTop = true;
            }
            else if (ThStandard._is_top_flag == 0)
            {
                IsAddFeeTop = false;
            }
        }

        /// <summary>
        /// The base hook is overridden with no work.
        /// </summary>
        public override void OnDispose()
        {
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        private void Save()
        {
            // ValPutInError both checks the inputs and writes the UI state into ThStandard, so it
            // must run before either service call. A false result stops here. Its message has
            // already been shown, except after a failed serial-number fetch, which fails silently.
            if (!ValPutInError())
            {
                return;
            }
            // With IsEdit true, the entity goes through SaveOrdinary (HotelConnect.SaveHStandard).
            // Otherwise it goes through UpdateOrdinary (HotelConnect.UpdateHStandard).
            if (IsEdit)
            {
                SaveOrdinary();
            }
            else
            {
                UpdateOrdinary();
            }
        }
        /// <summary>
        /// 保存(添加)新增普通房类型
        /// </summary>
        private void SaveOrdinary()
        {
            try
            {
                // The service replies with a string. Constants.ERROR0 and ERROR2 are shown as they
                // are and keep the form open. Any other reply counts as success: SUCCESS is shown
                // and "ordinary" is raised to leave the form. Exceptions, including one from
                // calling Equals on a null reply, are shown with their own message.
                string result = HotelConnect.SaveHStandard(ThStandard);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });

                    //返回普通房标准
                    OnNotfityViewEvent(new ShowEventArgs("ordinary"));
                }
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }
        /// <summary>
        /// 编辑(编辑)普通房标准
        /// </summary>
        private void UpdateOrdinary()
        {
            try
            {
                // Reply handling matches SaveOrdinary, except that an exception shows the generic
                // Constants.EXCEPTION text rather than its own message.
                string result = HotelConnect.UpdateHStandard(ThStandard);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });

                    //返回普通房标准
                    OnNotfityViewEvent(new ShowEventArgs("ordinary"));
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });
            }
        }

        /// <summary>
        /// Returns true when the form is acceptable. Checks run in order and stop at the first
        /// failure with a message, but fields written into ThStandard before that failure stay
        /// written. Clock times are built by formatting today's date as yy-MM-dd with the chosen
        /// hour and minute, then parsing with Convert.ToDateTime, so only the time of day carries
        /// meaning: OutHour "14" and OutMin "00" give 14:00 today.
        /// </summary>
        private bool ValPutInError()
        {
            //名称
            if (string.IsNullOrWhiteSpace(ThStandard._standard_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.NAMENOTNULL });
                return false;
            }
            // Exactly one mode branch runs, and fixed time is tested first. Fixed time stores the
            // built _out_time with code "1"; the other two modes clear _out_time and store "2" or
            // "3".
            if (FixTimeOutMode)
            {
                if (string.IsNullOrWhiteSpace(OutHour))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDHOURNOTNULL });
                    return false;
                }
                if (string.IsNullOrWhiteSpace(OutMin))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDMINNOTNULL });
                    return false;
                }
                DateTime outTime = Convert.ToDateTime(
              string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), OutHour, OutMin));
                ThStandard._out_time = outTime;
                ThStandard._out_room_model = "1";
            }
            else if (Hour24OutMode)
            {
                ThStandard._out_time = null;
                ThStandard._out_room_model = "2";
            }
            else if (CustomizedOutMode)
            {
                ThStandard._out_time = null;
                ThStandard._out_room_model = "3";
            }
            // Both durations are required in every mode. The starting duration may equal the
            // full-day duration but not exceed it: 6 and 6 pass, while 7 and 6 fail with
            // TIMECOMPARE.
            if (ThStandard._day_half_time == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "收起步时长不能为空" });
                return false;
            }
            if (ThStandard._day_full_time == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "收全日租时长不能为空" });
                return false;
            }
            if (ThStandard._day_half_time > ThStandard._day_full_time)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message =  Constants.TIMECOMPARE});
                return false;
            }
            // Fixed-time and 24-hour modes require the overtime start duration and resolve every
            // selection. The code reads AddFullDayFeeMode, AddFirstConfirmFullMode,
            // AddSecondConfirmFullMode and AddFeeMode here, so each must already be selected,
            // which Refresh and RenderToView both ensure.
            if (!CustomizedOutMode)
            {
                if (ThStandard._start_time == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "超时开始加收时长不能为空" });
                    return false;
                }
                // For "1", the clock time is kept and _full_length cleared. For "2", the length is
                // required and _full_time cleared, so the entity keeps only one of the pair. Any
                // other BillType leaves both fields untouched.
                switch (AddFullDayFeeMode.BillType)
                {
                    case "1":
                        if (string.IsNullOrWhiteSpace(OverHour))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDHOURNOTNULL });
                            return false;
                        }
                        if (string.IsNullOrWhiteSpace(OverMin))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDMINNOTNULL });
                            return false;
                        }
                        DateTime fullTime = Convert.ToDateTime(
                      string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), OverHour, OverMin));
                        ThStandard._full_time = fullTime;
                        ThStandard._full_length = null;
                        ThStandard._full_model = "1";
                        break;
                    case "2":
                        if (ThStandard._full_length == null)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "超过退房时间多久加收全日租时长不能为空" });
                            return false;
                        }
                        ThStandard._full_time = null;
                        ThStandard._full_model = "2";
                        break;
                }
                // Same pattern for the first confirm time: either a clock time from
                // FirstHour/FirstMin with the length cleared, or a required
                // _first_confirm_full_length with the time cleared.
                switch (AddFirstConfirmFullMode.BillType)
                {
                    case "1":
                        if (string.IsNullOrWhiteSpace(FirstHour))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定全日房费时间（时）不能为空" });
                            return false;
                        }
                        if (string.IsNullOrWhiteSpace(FirstMin))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定全日房费时间（分）不能为空" });
                            return false;
                        }
                        DateTime firstTime = Convert.ToDateTime(
                      string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), FirstHour, FirstMin));
                        ThStandard._first_confirm_full_time = firstTime;
                        ThStandard._first_confirm_full_length = null;
                        ThStandard._first_confirm_full_mode = "1";
                        break;
                    case "2":
                        if (ThStandard._first_confirm_full_length == null)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定全日房费时间不能为空" });
                            return false;
                        }
                        ThStandard._first_confirm_full_time = null;
                        ThStandard._first_confirm_full_mode = "2";
                        break;
                }
                // Same pattern again for the second confirm time, using SecondHour/SecondMin or
                // _second_confirm_full_length.
                switch (AddSecondConfirmFullMode.BillType)
                {
                    case "1":
                        if (string.IsNullOrWhiteSpace(SecondHour))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定加收全日房费时间（时）不能为空" });
                            return false;
                        }
                        if (string.IsNullOrWhiteSpace(SecondMin))
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定全日房费时间（分）不能为空" });
                            return false;
                        }
                        DateTime firstSecond = Convert.ToDateTime(
                      string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), SecondHour, SecondMin));
                        ThStandard._second_confirm_full_time = firstSecond;
                        ThStandard._second_confirm_full_length = null;
                        ThStandard._second_confirm_full_mode = "1";
                        break;
                    case "2":
                        if (ThStandard._second_confirm_full_length == null)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "确定加收全日房费时间不能为空" });
                            return false;
                        }
                        ThStandard._second_confirm_full_time = null;
                        ThStandard._second_confirm_full_mode = "2";
                        break;
                }


                // Copies the extra-fee mode code into _charge_way. A BillType other than "1" or
                // "2" leaves the stored value as it was.
                switch (AddFeeMode.BillType)
                {
                    case "1":
                        ThStandard._charge_way = "1";
                        break;
                    case "2":
                        ThStandard._charge_way = "2";
                        break;             
                }
            }
            else
            {
                // Customised mode clears the start duration, full-day time, length, model and
                // charge way. The first and second confirm fields keep their earlier values.
                ThStandard._start_time = null;
                ThStandard._full_time = null;
                ThStandard._full_length = null;
                ThStandard._full_model = null;
                ThStandard._charge_way = null;               
            }

            // A code is fetched only when the entity has none, so editing keeps the existing code.
            // If the serial-number call throws, validation fails without any message.
            if (string.IsNullOrWhiteSpace(ThStandard._standard_code))
            {
                try
                {
                    ThStandard._standard_code = WareHouseConnect.GetSerialNo(Constants.HSTAND);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Written last and in every mode, including customised and half-day, where the cap
            // option is hidden.
            if (IsAddFeeTop)
            {
                ThStandard._is_top_flag = 1; 
            }
            else
            {
                ThStandard._is_top_flag = 0;            
            }
            return true;
        }

        /// <summary>
        /// 设置小时的值
        /// </summary>
        /// <returns></returns>
        private static ObservableCollection<string> GetHourList()
        {
            // Builds 24 two-digit strings, "00" to "23". Adding the char '0' to a string
            // concatenates, so 7 becomes "07". The padding matches the strings RenderToView
            // produces, so loaded values equal list entries.
            ObservableCollection<string> hourList = new ObservableCollection<string>();
            for (int i = 0; i <= 23; i++)
            {
                if (i < 10)
                {
                    hourList.Add('0' + i.ToString());
                }
                else
                {
                    hourList.Add(i.ToString());
                }
            } 
            return hourList;
        }

        /// <summary>
        ///  设置分钟的值
        /// </summary>
        /// <returns></returns>
        private static ObservableCollection<string> GetMinList()
        {
            // Builds 60 two-digit strings, "00" to "59", padded the same way as the hour list.
            ObservableCollection<string> minList = new ObservableCollection<string>();
            for (int i = 0; i <= 59; i++)
            {
                if (i < 10)
                {
                    minList.Add('0' + i.ToString());
                }
                else
                {
                    minList.Add(i.ToString());

                }
            }
           
            return minList;
        }

        /// <summary>
        /// Each picker gets its own collection because the helper builds a new one per call. This
        /// pair serves the fixed-time checkout.
        /// </summary>
        private ObservableCollection<string> _OutHourList = GetHourList();
        public ObservableCollection<string> OutHourList
        {
            get { return _OutHourList; }
            set
            {
                _OutHourList = value;
                RaisePropertyChanged("OutHourList");
            }
        }

        private ObservableCollection<string> _OutMinList = GetMinList();
        public ObservableCollection<string> OutMinList
        {
            get { return _OutMinList; }
            set
            {
                _OutMinList = value;
                RaisePropertyChanged("OutMinList");
            }
        }

        /// <summary>
        /// Pickers for the clock time at which the extra full-day charge starts (full-day mode
        /// "1").
        /// </summary>
        private ObservableCollection<string> _OverHourList = GetHourList();
        public ObservableCollection<string> OverHourList
        {
            get { return _OverHourList; }
            set
            {
                _OverHourList = value;
                RaisePropertyChanged("OverHourList");
            }
        }

        private ObservableCollection<string> _OverMinList = GetMinList();
        public ObservableCollection<string> OverMinList
        {
            get { return _OverMinList; }
            set
            {
                _OverMinList = value;
                RaisePropertyChanged("OverMinList");
            }
        }

        /// <summary>
        /// Pickers for the first confirm time when its mode is "1".
        /// </summary>
        private ObservableCollection<string> _FirstHourList = GetHourList();
        public ObservableCollection<string> FirstHourList
        {
            get { return _FirstHourList; }
            set
            {
                _FirstHourList = value;
                RaisePropertyChanged("FirstHourList");
            }
        }

        private ObservableCollection<string> _FirstMinList = GetMinList();
        public ObservableCollection<string> FirstMinList
        {
            get { return _FirstMinList; }
            set
            {
                _FirstMinList = value;
                RaisePropertyChanged("FirstMinList");
            }
        }

        /// <summary>
        /// Pickers for the second confirm time when its mode is "1".
        /// </summary>
        private ObservableCollection<string> _SecondHourList = GetHourList();
        public ObservableCollection<string> SecondHourList
        {
            get { return _SecondHourList; }
            set
            {
                _SecondHourList = value;
                RaisePropertyChanged("SecondHourList");
            }
        }

        private ObservableCollection<string> _SecondMinList = GetMinList();
        public ObservableCollection<string> SecondMinList
        {
            get { return _SecondMinList; }
            set
            {
                _SecondMinList = value;
                RaisePropertyChanged("SecondMinList");
            }
        }

     
        /// <summary>
        /// The default checkout time is 14:00, in the same two-digit form as the list entries. It
        /// stays unless RenderToView loads a stored time for checkout code "1".
        /// </summary>
        private string _outHour = "14";
        public string OutHour
        {
            get { return _outHour; }
            set
            {
                _outHour = value;
                RaisePropertyChanged("OutHour");
            }
        }
        private string _outMin = "00";
        public string OutMin
        {
            get { return _outMin; }
            set
            {
                _outMin = value;
                RaisePropertyChanged("OutMin");
            }
        }

        /// <summary>
        /// Starts null. Only RenderToView's default full-day branch seeds 18:00, so with full-day
        /// mode "1" these must be picked or loaded before validation passes.
        /// </summary>
        private string _overHour;
        public string OverHour
        {
            get { return _overHour; }
            set
            {
                _overHour = value;
                RaisePropertyChanged("OverHour");
            }
        }
        private string _overMin;
        public string OverMin
        {
            get { return _overMin; }
            set
            {
                _overMin = value;
                RaisePropertyChanged("OverMin");
            }
        }


        /// <summary>
        /// Starts null and is filled only from a stored first confirm time. Validation requires it
        /// only when the first confirm mode is "1".
        /// </summary>
        private string _firstHour;
        public string FirstHour
        {
            get { return _firstHour; }
            set
            {
                _firstHour = value;
                RaisePropertyChanged("FirstHour");
            }
        }
        private string _firstMin;
        public string FirstMin
        {
            get { return _firstMin; }
            set
            {
                _firstMin = value;
                RaisePropertyChanged("FirstMin");
            }
        }

        /// <summary>
        /// Starts null, like FirstHour, and is required only when the second confirm mode is "1".
        /// </summary>
        private string _secondHour;
        public string SecondHour
        {
            get { return _secondHour; }
            set
            {
                _secondHour = value;
                RaisePropertyChanged("SecondHour");
            }
        }
        private string _secondMin;
        public string SecondMin
        {
            get { return _secondMin; }
            set
            {
                _secondMin = value;
                RaisePropertyChanged("SecondMin");
            }
        }

        #region 验证

        /// <summary>
        /// Set by the caller; Save chooses the service call from it.
        /// </summary>
        public bool IsEdit { get; set; }//是否编辑状态
        /// <summary>
        /// Shared scratch value that GetValidationError resets and then fills on each call.
        /// </summary>
        string error = null;
        /// <summary>
        /// Names checked by IsValid, spelled as the THStandard members. GetValidationError also has
        /// a "_full_length" case that this list does not include.
        /// </summary>
        List<string> ValidatedProperties = new List<string>
        {
            "_standard_name",
             "_day_half_time",
            "_day_full_time",
             "_start_time"
        };
        /// <summary>
        /// False as soon as any listed property reports an error. It reads ThStandard, so the
        /// entity must be set first.
        /// </summary>
        public bool IsValid
        {
            get
            {
                foreach (string property in ValidatedProperties)
                    if (GetValidationError(property) != null)
                        return false;
                return true;
            }
        }
        /// <summary>
        /// Returns null for any name it does not know. Numeric fields go through ToString, so a
        /// null nullable value becomes an empty string and fails like zero.
        /// </summary>
        private string GetValidationError(string propertyName)
        {
            error = null;
            switch (propertyName)
            {
                case "_standard_name":
                    error = this.Validate(ThStandard._standard_name);
                    break;
                case "_day_half_time":
                    error = this.ValidateNum(ThStandard._day_half_time.ToString());
                    break;
                case "_day_full_time":
                    error = this.ValidateNum(ThStandard._day_full_time.ToString());
                    break;
                case "_start_time":
                    error = this.ValidateNum(ThStandard._start_time.ToString());
                    break;
                case "_full_length":
                    error = this.ValidateNum(ThStandard._full_length.ToString());
                    break;
            }
            return error;
        }

        /// <summary>
        /// Text counts as missing when it is null, empty or only whitespace.
        /// </summary>
        private string Validate(string pro)
        {
            if (IsStringMissing(pro))
            {
                return ("字段不能为空");
            }
            return null;
        }
        /// <summary>
        /// Treats the text "0" as missing as well as empty text, so a zero duration fails. For
        /// example, _day_half_time 0 gives "0", which returns the error, while 3 gives "3", which
        /// returns null.
        /// </summary>
        private string ValidateNum(string num)
        {
            if (num.Equals("0") || string.IsNullOrEmpty(num))
            {
                return ("字段不能为空");
            }
            return null;

        }

        /// <summary>
        /// Trim catches whitespace-only text, so "  " counts as missing as well as null or empty.
        /// </summary>
        private static bool IsStringMissing(string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }

        #endregion
    }
}
