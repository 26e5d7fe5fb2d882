/*
 * Backs the special-room standard list. It loads TRSpecialRoom records through RoomConnect into
 * SpecialColl and offers add, edit, delete and status-setting commands for the selected row,
 * SpecialThStandard. The add, edit and setting commands resolve a named child view model from the
 * Unity container, prepare it and subscribe to its NotfityViewEvent. They then raise the
 * open-window event with a key that the view maps to a dialog. When a child raises its notify
 * event, this view model passes the same args on as a close-window event and reloads the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CheckInStandard.ChildWindow;
using CheckInStandard.View;
using Common;
using Common.Command;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.RoomService;
using Model.ServiceConnect;

namespace CheckInStandard.ViewModel
{
    public class SpecialStandardVm : BaseViewModel
    {
        private readonly IRegionManager _region;
        private readonly IUnityContainer _unity;
        /// <summary>
        /// Static, so it counts constructions across all instances in the process.
        /// </summary>
        private static int count;

        private ObservableCollection<TRSpecialRoom> _specialColl;
        private TRSpecialRoom _specialThStandard; 
        private RelayCommand _addSpecialCommand;

        public SpecialStandardVm(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "特殊房标准";
            _region = region;
            _unity = unity;

            //注册View，只在第一次创建时注册 AddSpecial 和 SpecialSetting
            count++;
            // Trace: the first instance gets count 1 and registers both regions. The second and
            // third get 2 and 3 and skip registration. A fourth reaches 4 and is reset to 2, so
            // the count stays within 2 to 3 and registration never repeats.
            if (count == 1)
            {
                _region.RegisterViewWithRegion("AddSpecial", () => _unity.Resolve<AddSpecialVm>("AddSpecialVm"));
                _region.RegisterViewWithRegion("SpecialSetting", () => _unity.Resolve<SpecialSettingVm>("SpecialSettingVm"));
            }
            else if (count > 3) //只想显示一个，就锁住
            {
                count = 2; //锁住创建
            }
            Refresh();
        }


        #region 公共方法

        public void Refresh()
        {
            // Replaces the whole collection with the result of a search built from a new
            // TRSpecialRoom. The setter then notifies bindings.
            SpecialColl = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom());  //刷新界面
        }

        #endregion

        #region 变量
        public ObservableCollection<TRSpecialRoom> SpecialColl
        {
            get
            {
                return _specialColl;
            }
            set
            {
                _specialColl = value;
                base.RaisePropertyChanged("SpecialColl");
            }
        }
        /// <summary>
        /// The selected row, null when nothing is selected. AddSpecial checks it for null, while
        /// edit and the status setting read its _plan_code.
        /// </summary>
        public TRSpecialRoom SpecialThStandard
        {
            get
            {
                return _specialThStandard;
            }
             set
            {
                _specialThStandard = value;
                base.RaisePropertyChanged("SpecialThStandard");
            }
        } 
      


        #endregion

        #region ICommand 添加特殊房标准

        public RelayCommand AddSpecialCommand
        {
            // Created lazily on first access. CanAddSpecial is always true, so the command is
            // always enabled.
            get { return _addSpecialCommand ?? (_addSpecialCommand = new RelayCommand(param => AddSpecial(), param => CanAddSpecial)); }
        }

        public bool CanAddSpecial
        {
            get
            {
                return true;
            }
        }

      

        /// <summary>
        /// Prepares the child for a new record before the dialog opens: it clears edit mode, calls
        /// OnDispose, assigns a fresh record, subscribes once, and preselects the plan code when a
        /// row is selected. Refresh runs before "special" is raised, so the child is loaded by the
        /// time the view opens the dialog.
        /// </summary>
        private void AddSpecial()
        {
            var add = _unity.Resolve<AddSpecialVm>("AddSpecialVm");
            add.IsEdit = false;
            add.OnDispose();
            add.TrSpecialRoom = new TRSpecialRoom();
            if (add.NotfityViewEvent == null)
            {
                add.NotfityViewEvent += ExcuteNotfityViewEvent;
            }
            if (SpecialThStandard != null) add.SelectZCode = SpecialThStandard._plan_code;
            add.Refresh();
            OnNotfityOpenWindowEvent(new ShowEventArgs("special"));

        }

        #endregion

        #region ICommandw  特殊房标准更新
        /// <summary>
        /// A new DelegateCommand is built on every read of this property.
        /// </summary>
        public ICommand SpecialUpdateCommand
        {
            get
            {
                return new DelegateCommand(ExcuteSpecialUpdateCommand);
            }
        }

        /// <summary>
        /// Unlike add, this reuses the selected record and calls OnDispose after Refresh. If no row
        /// is selected, reading _plan_code throws. The catch turns that, or any other failure, into
        /// a message showing the exception text.
        /// </summary>
        private void ExcuteSpecialUpdateCommand()
        {
            try
            {
                var edit = _unity.Resolve<AddSpecialVm>("AddSpecialVm");
                edit.IsEdit = true;
                edit.TrSpecialRoom = SpecialThStandard;
                edit.SelectZCode = SpecialThStandard._plan_code;
                edit.Refresh();
                edit.OnDispose();
                if (edit.NotfityViewEvent == null)
                {
                    edit.NotfityViewEvent += ExcuteNotfityViewEvent;
                }
                OnNotfityOpenWindowEvent(new ShowEventArgs("special"));
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }
        #endregion

        #region ICommand特殊房标准删除
        public ICommand SpecialDelCommand
        {
            get
            {
                return new DelegateCommand(ExcuteSpecialDelCommand);
            }
        }

        /// <summary>
        /// Asks for confirmation first. Result codes map to messages: ERROR0 shows ERROR0, ERROR2
        /// shows ERROR8, and any other value counts as success and reloads the list. Any exception
        /// shows the generic EXCEPTION message.
        /// </summary>
        private void ExcuteSpecialDelCommand()
        {
            var messageBoxResult = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            // The dialog result is a nullable bool. Both null and false cancel the delete.
            if (messageBoxResult == null || !(bool) messageBoxResult) return;
            try
            {
                var result = RoomConnect.DeleteRSpecialRoom(SpecialThStandard);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });

                }
                else if (result.Equals(Constants.ERROR2))
                {
                     CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR8 });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    SpecialColl = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom());
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });

            }
        }

      
       
        #endregion

        #region ICommand  特殊房-房态设置

        public ICommand UpdateSpecialSetCommand
        {
            get
            {
                return new DelegateCommand(ExcuteSpecialRoomSetCommand);
            }
        }

        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        private void ExcuteSpecialRoomSetCommand()
        {
            if (SpecialThStandard == null) return;
            // Subscribes to the child once, then hands it the selected plan code and refreshes it
            // before raising "specialSetting" so the view opens the settings dialog.
            var ssv = _unity.Resolve<SpecialSettingVm>("SpecialSettingVm");
            if (ssv.NotfityViewEvent == null)
            {
                ssv.NotfityViewEvent += ExcuteNotfityViewEvent;
            }

            ssv.SelectZCode = SpecialThStandard._plan_code;
            ssv.Refresh();
            OnNotfityOpenWindowEvent(new ShowEventArgs("specialSetting"));
        }
        #endregion


        #region Private
        /// <summary>
        /// Shared handler for both child view models. It forwards the child's args as the close
        /// event, so the view closes the dialog named by that key, and then reloads the list.
        /// </summary>
        private void ExcuteNotfityViewEvent(object sender, ShowEventArgs e)
        {
            OnNotfityCloseWindowEvent(e);
            ExcuteSearchCommand(e);
        }

        /// <summary>
        /// The args are not used; this always reloads the full list.
        /// </summary>
        private void ExcuteSearchCommand(ShowEventArgs e)
        {
            SpecialColl = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom());
        }

      

        #endregion
    }
}
