/*
 * Holds the bindable state of the check-in screen's view model: most properties store a value in a
 * backing field and raise PropertyChanged under their own name, so bound controls refresh. Several
 * collection getters create their collection on first read, and some also seed a fixed option list
 * and a default selection. GetStandardList loads hotel standards through a cache. The remaining
 * helpers show a message box and then stop a timer, or test a record against fields of MainGuest.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using Model.UserService;
using Model.ServiceConnect;
using Common;
using CheckIn.ChildWindow;
using Model.HotelService;
using Common.Command;
using Model.UserModels;
using Common.Tools;
using Model.Common;
using GalaSoft.MvvmLight.Messaging;
using CheckIn.View;
using log4net;
using Telerik.Windows.Controls;
using Common.BasicInfo;
using Common.Event;
using Model.Common.Identity;
using Model.LocalTrade;
using TUOrder = Model.UserService.TUOrder;

namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : Common.ViewModelBase.BaseViewModel
    {
        #region Model

        /// <summary>
        /// Created empty on first read, so a binding never gets null. The setter replaces the whole
        /// collection and notifies, while adding items to the existing one relies on the
        /// collection's own change events.
        /// </summary>
        public ObservableCollection<CheckInStandard> CheckInStandardList
        {
            get
            {
                if (_CheckInStandardList == null)
                {
                    _CheckInStandardList = new ObservableCollection<CheckInStandard>();
                }
                return _CheckInStandardList;
            }
            set
            {
                _CheckInStandardList = value;
                this.RaisePropertyChanged("CheckInStandardList");
            }
        }


        /// <summary>
        /// Checks the cache key first. On a miss it queries HotelConnect with a blank THStandard as
        /// the filter and stores the result with a lifetime argument of 480. On a hit it returns
        /// whatever the cache holds for that key. Exceptions are rethrown with a bare throw, so the
        /// caller sees the original exception and stack.
        /// </summary>
        private static ObservableCollection<THStandard> GetStandardList()
        {
            ObservableCollection<THStandard> standardList = null;
            try
            {
                if (!CacheHelper.IsContains(Model.Common.casheEnum.gethotelstanderd))
                {
                    // A blank THStandard carries no filter values, so this asks for the standards
                    // without narrowing the search.
                    standardList = HotelConnect.SearchHStandard(new THStandard());
                    CacheHelper.Add(Model.Common.casheEnum.gethotelstanderd, standardList, 480);
                }
                else
                {
                    standardList = CacheHelper.Get<ObservableCollection<THStandard>>(Model.Common.casheEnum.gethotelstanderd);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return standardList;
        }

        /// <summary>
        /// The getter never returns null: it builds a blank CheckInStandard on first read without
        /// raising a notification. Bindings therefore see an empty object until a real one is
        /// assigned.
        /// </summary>
        public CheckInStandard SelectedCheckInStandard
        {
            get
            {
                if (_SelectedCheckInStandard == null)
                {
                    _SelectedCheckInStandard = new CheckInStandard();
                }
                return _SelectedCheckInStandard;
            }
            set
            {
                _SelectedCheckInStandard = value;
                this.RaisePropertyChanged("SelectedCheckInStandard");
            }
        }

        public string CheckInChannel
        {
            get
            {
                return _CheckInChannel;
            }
            set
            {
                _CheckInChannel = value;
                this.RaisePropertyChanged("CheckInChannel");
            }
        }

        /// <summary>
        /// Each flag setter raises unconditionally, even when the new value equals the old one.
        /// </summary>
        public bool IsUseAliCreditIn
        {
            get
            {
                return _IsUseAliCreditIn;
            }
            set
            {
                _IsUseAliCreditIn = value;
                this.RaisePropertyChanged("IsUseAliCreditIn");
            }
        }

        public bool IsPaytoOther
        {
            get
            {
                return _IsPaytoOther;
            }
            set
            {
                _IsPaytoOther = value;
                this.RaisePropertyChanged("IsPaytoOther");
            }
        }
        public bool IsLocalCallFree
        {
            get
            {
                return _IsLocalCallFree;
            }
            set
            {
                _IsLocalCallFree = value;
                this.RaisePropertyChanged("IsLocalCallFree");
            }
        }

        /// <summary>
        /// Seeded on first read with four levels whose CellCode runs 0 to 3 in list order. For
        /// example, choosing the third entry gives CellCode 2. No default selection is set here, so
        /// SelectedCallLevel stays null until the user or other code picks one.
        /// </summary>
        public ObservableCollection<CellLevelModel> CallLevelList
        {
            get
            {
                if (_CallLevelList == null)
                {
                    _CallLevelList = new ObservableCollection<CellLevelModel>();
                    _CallLevelList.Add(new CellLevelModel() { CellCode = 0, CellName = Constants.THJBQN });
                    _CallLevelList.Add(new CellLevelModel() { CellCode = 1, CellName = Constants.THJBSN });
                    _CallLevelList.Add(new CellLevelModel() { CellCode = 2, CellName = Constants.THJBGN });
                    _CallLevelList.Add(new CellLevelModel() { CellCode = 3, CellName = Constants.THJBBD });
                }
                return _CallLevelList;
            }
            set
            {
                _CallLevelList = value;
                this.RaisePropertyChanged("CallLevelList");
            }
        }

        public CellLevelModel SelectedCallLevel
        {
            get
            {
                return _SelectedCallLevel;
            }
            set
            {
                _SelectedCallLevel = value;
                this.RaisePropertyChanged("SelectedCallLevel");
            }
        }

        /// <summary>
        /// CheckInList and SelectCheckInLists hold the same item type in two separate collections,
        /// each created lazily and empty.
        /// </summary>
        public ObservableCollection<CTUCheckIn> CheckInList
        {
            get
            {
                if (_CheckInList == null)
                {
                    _CheckInList = new ObservableCollection<CTUCheckIn>();
                }
                return _CheckInList;
            }
            set
            {
                _CheckInList = value;
                RaisePropertyChanged("CheckInList");
            }
        }

        public CTUCheckIn SelectedCheckInItem
        {
            get
            {
                return _SelectedCheckInItem;
            }
            set
            {
                _SelectedCheckInItem = value;
                this.RaisePropertyChanged("SelectedCheckInItem");
            }
        }

        public ObservableCollection<CTUCheckIn> SelectCheckInLists
        {
            get
            {
                if (_SelectCheckInLists == null)
                {
                    _SelectCheckInLists = new ObservableCollection<CTUCheckIn>();
                }
                return _SelectCheckInLists;
            }
            set
            {
                _SelectCheckInLists = value;
                this.RaisePropertyChanged("SelectCheckInLists");
            }
        }


        public bool SelectRoomIsEnable
        {
            get { return _selectRoomIsEnable; }
            set
            {
                _selectRoomIsEnable = value;
                RaisePropertyChanged("SelectRoomIsEnable");
            }
        }

        /// <summary>
        /// The ?? assignment creates the collection once on first read and returns that same
        /// instance afterwards.
        /// </summary>
        public ObservableCollection<TUTogether> TuTogetherItem
        {
            get { return _tuTogetherItem ?? (_tuTogetherItem = new ObservableCollection<TUTogether>()); }
            set
            {
                _tuTogetherItem = value;
                RaisePropertyChanged("TuTogetherItem");
            }
        }


        /// <summary>
        /// Unlike the collection properties above, ReserveModel and ReserveRoomListModel have no
        /// lazy creation and return null until assigned.
        /// </summary>
        public TUReserve ReserveModel
        {
            get { return _ReserveModel; }
            set { _ReserveModel = value; RaisePropertyChanged("ReserveModel"); }
        }
        public ObservableCollection<TUReserveRoom> ReserveRoomListModel
        {
            get { return _ReserveRoomListModel; }
            set { _ReserveRoomListModel = value; RaisePropertyChanged("ReserveRoomListModel"); }
        }
        public ObservableCollection<TUGuest> TuGuestCollection
        {
            get { return _tuGuestCollection ?? (_tuGuestCollection = new ObservableCollection<TUGuest>()); }
            set
            {
                _tuGuestCollection = value;
                RaisePropertyChanged("TuGuestCollection");
            }
        }

        public bool IsOpenVm
        {
            get { return _isOpenVm; }
            set
            {
                _isOpenVm = value;
                RaisePropertyChanged("IsOpenVm");
            }
        }

        /// <summary>
        /// Seeded on first read with four entries whose codes run "4", "1", "2", "3" in display
        /// order. The default selection is written straight to _selecCustomerType as the first
        /// entry (code "4"), so no SelectCustomerType notification fires. Reading
        /// SelectCustomerType before CustomerType has been read yields the field's prior value, not
        /// this default.
        /// </summary>
        public ObservableCollection<CustomerType> CustomerType
        {
            get
            {
                if (_customerTypeObc == null)
                {
                    _customerTypeObc = new ObservableCollection<CustomerType>();
                    _customerTypeObc.Add(new CustomerType() { CustType = "4", CustName = Constants.KYSK });
                    _customerTypeObc.Add(new CustomerType() { CustType = "1", CustName = Constants.KYHY });
                    _customerTypeObc.Add(new CustomerType() { CustType = "2", CustName = Constants.KYDW });
                    _customerTypeObc.Add(new CustomerType() { CustType = "3", CustName = Constants.KYZJ });
                    // Assigning the field rather than the property avoids raising a change event
                    // from inside a getter.
                    _selecCustomerType = _customerTypeObc[0];
                }
                return _customerTypeObc;
            }
            set
            {
                _customerTypeObc = value;
                RaisePropertyChanged("CustomerType");
            }
        }

        public CustomerType SelectCustomerType
        {
            get { return _selecCustomerType; }
            set { _selecCustomerType = value; RaisePropertyChanged("SelectCustomerType"); }
        }

        /// <summary>
        /// Holds two plain strings with no selection property set here, so a selection is kept by
        /// whatever binds to it.
        /// </summary>
        public ObservableCollection<string> HousePlanObc
        {
            get
            {
                if (_housePlanObc == null)
                {
                    _housePlanObc = new ObservableCollection<string>();
                    _housePlanObc.Add(Constants.FJFASK);
                    _housePlanObc.Add(Constants.FJFASGFJ);
                }

                return _housePlanObc;
            }
            set
            {
                _housePlanObc = value;
                RaisePropertyChanged("HousePlanObc");
            }
        }

        /// <summary>
        /// Seeded with five strings on first read. Like CustomerType, it writes the first entry
        /// into _selectMarketType directly, without notifying SelectMarketType.
        /// </summary>
        public ObservableCollection<string> MarketType
        {
            get
            {
                if (_marketType == null)
                {
                    _marketType = new ObservableCollection<string>();
                    _marketType.Add(Constants.SK);
                    _marketType.Add(Constants.BRSK);
                    _marketType.Add(Constants.DW);
                    _marketType.Add(Constants.HY);
                    _marketType.Add(Constants.RZSCFL3);
                    _selectMarketType = _marketType[0];
                }
                return _marketType;
            }
            set
            {
                _marketType = value;
                RaisePropertyChanged("MarketType");
            }
        }

        public string SelectMarketType
        {
            get { return _selectMarketType; }
            set
            {
                _selectMarketType = value;
                RaisePropertyChanged("SelectMarketType");
            }
        }

        /// <summary>
        /// Created lazily and empty, like the other collection properties.
        /// </summary>
        public ObservableCollection<CheckInRoomModel> CheckInRoomModelObc
        {
            get { return _checkInRoomModelObc ?? (_checkInRoomModelObc = new ObservableCollection<CheckInRoomModel>()); }
            set
            {
                _checkInRoomModelObc = value;
                RaisePropertyChanged("CheckInRoomModelObc");
            }
        }

        public TUOrder TuOrder
        {
            // On first read it creates a TUOrder with _account_to, _need_breakfast and _free_talk
            // each set to 1. Because no notification fires, a view bound before that read only
            // sees these defaults once it reads the property.
            get { return _tuOrder ?? (_tuOrder = new TUOrder() { _account_to = 1, _need_breakfast = 1, _free_talk = 1 }); }
            set { _tuOrder = value; RaisePropertyChanged("TuOrder"); }
        }

        public bool PriceIsEnable
        {
            get { return _priceIsEnable; }
            set { _priceIsEnable = value; RaisePropertyChanged("PriceIsEnable"); }
        }

        public bool IsStardand
        {
            get { return _isStardand; }
            set
            {
                _isStardand = value;
                RaisePropertyChanged("IsStardand");
            }
        }

        //选择房间可用性和入住登记或指定房间 按钮可用性
        #region 控制可用性

        public Visibility CheckInVisibility
        {
            // The two Visibility properties let the view show either the check-in controls or the
            // room-selection controls.
            get { return _isCheckInVisibility; }
            set
            {
                _isCheckInVisibility = value;
                RaisePropertyChanged("CheckInVisibility");
            }
        }

        public Visibility SelectRoomVisibility
        {
            get { return _SelectRoomVisibility; }
            set
            {
                _SelectRoomVisibility = value;
                RaisePropertyChanged("SelectRoomVisibility");
            }
        }

        public DateTime TimeStart
        {
            get { return timestart; }
            set
            {
                timestart = value;
                this.RaisePropertyChanged("TimeStart");
            }
        }

        /// <summary>
        /// Raises only when the value actually changes. Setting true twice produces one
        /// notification, so a busy indicator is not re-triggered.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    this.RaisePropertyChanged("IsBusy");
                }
            }
        }

        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// IsCheckInEnable and IsSpecifiedCheckInEnable, like IsBusy, skip the notification when
        /// the value is unchanged.
        /// </summary>
        public bool IsCheckInEnable
        {
            get { return isCheckInEnable; }
            set
            {
                if (isCheckInEnable != value)
                {
                    isCheckInEnable = value;
                    this.RaisePropertyChanged("IsCheckInEnable");
                }
            }
        }

        public bool IsSpecifiedCheckInEnable
        {
            get { return isSpecifiedCheckInEnable; }
            set
            {
                if (isSpecifiedCheckInEnable != value)
                {
                    isSpecifiedCheckInEnable = value;
                    this.RaisePropertyChanged("IsSpecifiedCheckInEnable");
                }
            }
        }

        public bool IsBreakFast
        {
            get { return isBreakFast; }
            set { isBreakFast = value; RaisePropertyChanged("IsBreakFast"); }
        }
        #endregion

        private void TestFunc()
        {
        }
        #endregion

        /// <summary>
        /// A parameterless void delegate type that any such method of this class can satisfy.
        /// </summary>
        public delegate void DeleFunc();

        /// <summary>
        /// Each member-message helper shows its text through CustomShowMessage with a null sender
        /// and then calls StopTimer, so the timer halts after the message is shown.
        /// </summary>
        private void ShowMemberFileMissing()
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.MemberFileNotExists });
            StopTimer();
        }
        private void ShowNoMemberInfo()
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "没有会员信息！" });
            StopTimer();
        }
        private void ShowMemberCardLostOrCancelled()
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该会员卡已挂失或者注销！" });
            StopTimer();
        }

        /// <summary>
        /// Works as a predicate: true when the user's _user_id equals the _black_creater stored on
        /// MainGuest.
        /// </summary>
        private bool IsMainGuestBlackCreator(THUser cc)
        {
            return cc._user_id == this.MainGuest._black_creater;
        }
        /// <summary>
        /// Stops the timer with StopTimerBeforeClosed rather than StopTimer, unlike the
        /// member-message helpers above.
        /// </summary>
        private void ShowIdFileMissing()
        {
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.IDFileNotExists });
            StopTimerBeforeClosed();
        }

        /// <summary>
        /// Passes -1 as the second argument to ResetBind along with MainGuest.
        /// </summary>
        private void CheckBind()
        {
            this.ResetBind(MainGuest, -1);
        }
        /// <summary>
        /// Predicate matching a NationInfo whose NationId equals MainGuest._nation, for looking up
        /// the main guest's nation in a list.
        /// </summary>
        private bool IsMainGuestNation(NationInfo cc)
        {
            return cc.NationId == this.MainGuest._nation;
        }
        /// <summary>
        /// Same match as IsMainGuestBlackCreator.
        /// </summary>
        private bool IsUserWhoBlacklistedMainGuest(THUser cc)
        {
            return cc._user_id == this.MainGuest._black_creater;
        }
    }
}
