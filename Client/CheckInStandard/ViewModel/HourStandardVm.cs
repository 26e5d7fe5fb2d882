/*
 * Backs the hourly-room standard list, loading TRHourRoom records into HourRoomsColl. For the
 * selected HourThStandard it can open an add/edit dialog (AddHourVm), delete after confirmation,
 * or open a per-room-type price window (HourSettingVm). Each dialog is resolved by name from
 * Unity, configured, subscribed to through NotfityViewEvent, then shown by raising an open-window
 * event keyed "hour" or "hourSetting". When a dialog notifies back, ExcuteNotfityViewEvent closes
 * that window and re-queries the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace CheckInStandard.ViewModel
{
    using Common.Command;
    using Common;
    using Common.Event;
    using Common.ShowWindow;
    using Common.ViewModelBase;
    using Model.RoomService;
    using Model.ServiceConnect;

    public class HourStandardVm : BaseViewModel
    {
        private IRegionManager _region;
        private IUnityContainer _unity;
        /// <summary>
        /// Static and shared by all instances, so both regions are registered only on the first
        /// construction. After 3 the value resets to 2 rather than 1: 1, 2, 3, 4→2, 3, 4→2.
        /// </summary>
        private static int count;


        public HourStandardVm(IUnityContainer unity, IRegionManager region)
        {
            _region = region;
            _unity = unity;
            DisPlayName = "钟点房标准";
            // The list is loaded here, before the region registration below, unlike
            // CheckInStandardVm, which loads last.
            Refresh();
            count++;
            if (count == 1)
            {
                _region.RegisterViewWithRegion("AddHour",
                                               () => _unity.Resolve<AddHourVm>("AddHourVm"));
                _region.RegisterViewWithRegion("HourSetting",
                                               () => _unity.Resolve<HourSettingVm>("HourSettingVm"));
            }
            else if (count > 3)
            {
                count = 2;
            }
        }

        public void Refresh()
        {   //查询钟点房标准
            HourRoomsColl = RoomConnect.SearchRHourRoom(new TRHourRoom());

        }

        /// <summary>
        /// 初始化标准
        /// </summary>
        private ObservableCollection<TRHourRoom> _hourRoomColl;
        public ObservableCollection<TRHourRoom> HourRoomsColl
        {
            // Reads never return null: a missing or null collection is replaced by a new empty
            // one.
            get { return _hourRoomColl ?? (_hourRoomColl = new ObservableCollection<TRHourRoom>()); }
            set
            {
                _hourRoomColl = value;
                this.RaisePropertyChanged("HourRoomsColl");
            }
        }

        /// <summary>
        /// 钟点房的净卖标准实体
        /// </summary>
        private TRHourRoom _hourThStandard;
        public TRHourRoom HourThStandard
        {
            get { return _hourThStandard; }
            set
            {
                _hourThStandard = value;
                this.RaisePropertyChanged("HourThStandard");
            }
        }

        //添加钟点房标准
        private RelayCommand _addHourCommand;

        public RelayCommand AddHourCommand
        {
            get
            {
                return _addHourCommand ?? (_addHourCommand = new RelayCommand((param) => this.AddHour(), param => this.CanAddHour));
            }
        }

        void AddHour()
        {
            try
            {
                var faultcodeSearch = _unity.Resolve<AddHourVm>("AddHourVm");
                faultcodeSearch.IsAdd = true;
                // A new record is seeded with zeros in _breakfast_num, _half_price_time,
                // _full_price_time, _more_than and _more_than_normal.
                faultcodeSearch.TrHourRoom = new TRHourRoom()
                {
                    _breakfast_num = 0,
                    _half_price_time = 0,
                    _full_price_time = 0,
                    _more_than = 0,
                    _more_than_normal = 0
                };
                faultcodeSearch.Refresh();
                faultcodeSearch.OnDispose();
                faultcodeSearch.NotfityViewEvent += new EventHandler<ShowEventArgs>(ExcuteNotfityViewEvent);
                this.OnNotfityOpenWindowEvent(new ShowEventArgs("hour"));
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
            }
        }

        public bool CanAddHour
        {
            get { return true; }
        }

        //修改钟点房标准
        public System.Windows.Input.ICommand HourUpdateCommand
        {
            get
            {
                // A new command object is created on each read of this property.
                return new DelegateCommand(this.ExcuteHourUpdateCommand);
            }
        }

        void ExcuteHourUpdateCommand()
        {
            try
            {
                var faultcodeSearch = _unity.Resolve<AddHourVm>("AddHourVm");
                faultcodeSearch.IsAdd = false;
                faultcodeSearch.TrHourRoom = HourThStandard;
                // With nothing selected, reading _z_code throws NullReferenceException. The catch
                // shows that exception's own message, not the generic EXCEPTION text used
                // elsewhere.
                faultcodeSearch.SelectZCode = HourThStandard._z_code;
                faultcodeSearch.Refresh();
                faultcodeSearch.OnDispose();
                faultcodeSearch.NotfityViewEvent += new EventHandler<ShowEventArgs>(ExcuteNotfityViewEvent);
                this.OnNotfityOpenWindowEvent(new ShowEventArgs("hour"));
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ex.Message });
            }
        }

        //删除钟点房标准
        public System.Windows.Input.ICommand HourDelCommand
        {
            get
            {
                return new DelegateCommand(this.ExcuteHourDelCommand);
            }
        }

        void ExcuteHourDelCommand()
        {
            // Only an explicit true from the confirmation continues; false or null returns without
            // contacting the service.
            bool? result = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            if (result != true)
            {
                return;
            }
            try
            {
                string ret = RoomConnect.DeleteRHourRoom(HourThStandard);
                // Only ERROR0 and ERROR2 are handled as failures here, and ERROR2 is shown with
                // the ERROR8 text. Any other string shows SUCCESS and reloads. A null result
                // throws in Equals and ends in the catch.
                if (ret.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
                    return;
                }
                else if (ret.Equals(Constants.ERROR2))   //操作失败
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR8 });
                    return;
                }
                else //删除成功
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                    //更新查询列表
                    HourRoomsColl = RoomConnect.SearchRHourRoom(new TRHourRoom());
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
            }
        }

        //钟点房高级设置
        public System.Windows.Input.ICommand HourRoomSetCommand
        {
            get
            {
                return new DelegateCommand(this.ExcuteHourRoomSetCommand);
            }
        }
        void ExcuteHourRoomSetCommand()
        {

            // Without a selection the command does nothing, since the setting window needs the
            // selected standard's _z_code.
            if (HourThStandard == null)
            {
                return;
            }
            var hourSet = _unity.Resolve<HourSettingVm>("HourSettingVm");
            // The handler is attached only when NotfityViewEvent is still null, so reopening does
            // not add a second handler to an instance that already has one.
            if (hourSet.NotfityViewEvent == null)
            {
                hourSet.NotfityViewEvent += new EventHandler<ShowEventArgs>(ExcuteNotfityViewEvent);
            }
            // SelectZCode must be set before Refresh because HourSettingVm filters stored prices
            // by it.
            hourSet.SelectZCode = HourThStandard._z_code;
            hourSet.Refresh();
            this.OnNotfityOpenWindowEvent(new ShowEventArgs("hourSetting"));
        }

        #region 公共方法

        void ExcuteNotfityViewEvent(object sender, ShowEventArgs e)
        {
            // Handles notifications from both AddHourVm and HourSettingVm. The received args are
            // passed on unchanged to close the window, then the list is re-queried.
            this.OnNotfityCloseWindowEvent(e);
            this.ExcuteSearchCommand(e);
        }

        void ExcuteSearchCommand(ShowEventArgs e)
        {
            //查询钟点房标准
            HourRoomsColl = RoomConnect.SearchRHourRoom(new TRHourRoom());
        }
        #endregion
    }
}
