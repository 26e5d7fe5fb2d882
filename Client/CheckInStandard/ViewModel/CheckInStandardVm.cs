/*
 * Backs the list of ordinary check-in standards. It loads every THStandard record through
 * HotelConnect into StandardColl, and ThStandard holds the row that the edit and delete paths act
 * on. Add and edit both resolve the named AddOrdinaryVm from Unity, prepare it, subscribe to its
 * NotfityViewEvent, then raise the "ordinary" open-window event. When the dialog notifies back,
 * its window is closed and the list is reloaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;

namespace CheckInStandard.ViewModel
{
    using Common;
    using Common.Event;
    using Common.ShowWindow;
    using Common.Command;
    using Common.ViewModelBase;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.Unity;
    using Model;
    using Model.HotelService;
    using Model.ServiceConnect;

    public class CheckInStandardVm : BaseViewModel
    {
        private IRegionManager _region;
        private IUnityContainer _unity;
        /// <summary>
        /// Static, so it is shared by all instances of this class and the region is registered only
        /// on the first construction. The sequence runs 1 (register), 2, 3, then 4 is reset to 2,
        /// so the count never returns to 1.
        /// </summary>
        private static int count;

        public CheckInStandardVm(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "入住标准";
            _region = region;
            _unity = unity;
            count++;
            if (count == 1)
            {
                // Prism calls this factory when the region needs its view, using the same named
                // AddOrdinaryVm registration that the commands resolve.
                _region.RegisterViewWithRegion("AddOrdinary",
                                               () => _unity.Resolve<AddOrdinaryVm>("AddOrdinaryVm"));
            }
            else if (count > 3)
            {
                count = 2;
            }
            Refresh();
        }

        public void Refresh()
        {
            // An empty THStandard is the search filter, and the result replaces the whole
            // collection, which raises StandardColl's change notification.
            StandardColl = HotelConnect.SearchHStandard(new THStandard());
        }

        private ObservableCollection<THStandard> _standardColl = new ObservableCollection<THStandard>();

        public ObservableCollection<THStandard> StandardColl
        {
            get { return _standardColl; }
            set
            {
                _standardColl = value;
                this.RaisePropertyChanged("StandardColl");
            }
        }

        private THStandard _thStandard;

        public THStandard ThStandard
        {
            get { return _thStandard; }
            set
            {
                _thStandard = value;
                this.RaisePropertyChanged("ThStandard");
            }
        }

        //添加普通标准
        private Common.Command.RelayCommand _addOrdinaryCommand;
        public RelayCommand AddOrdinaryCommand
        {
            get
            {
                // Created on first read and cached; CanAddOrdinary always returns true, so the
                // command is never disabled.
                return _addOrdinaryCommand ?? (_addOrdinaryCommand = new RelayCommand((param) => this.AddOrdinary(), param => this.CanAddOrdinary));
            }
        }

        void AddOrdinary()
        {
            // Adding sets IsEdit true and clears ThStandard, while updating sets IsEdit false and
            // passes the selection. Here OnDispose runs before Refresh, the reverse of the update
            // path's order.
            var faultcodeSearch = _unity.Resolve<AddOrdinaryVm>("AddOrdinaryVm");
            faultcodeSearch.IsEdit = true;
            faultcodeSearch.ThStandard = null;
            faultcodeSearch.OnDispose();
            faultcodeSearch.Refresh();
            faultcodeSearch.NotfityViewEvent += new EventHandler<ShowEventArgs>(ExcuteNotfityViewEvent);
            this.OnNotfityOpenWindowEvent(new ShowEventArgs("ordinary"));
        }

        public bool CanAddOrdinary
        {
            get { return true; }
        }

        public System.Windows.Input.ICommand OrdinaryUpdateCommand
        {
            get
            {
                // A new DelegateCommand is built on every read of this property, unlike the cached
                // AddOrdinaryCommand.
                return new DelegateCommand(this.ExcuteOrdinaryUpdateCommand);
            }
        }

        void ExcuteOrdinaryUpdateCommand()
        {
            try
            {
                var faultcodeSearch = _unity.Resolve<AddOrdinaryVm>("AddOrdinaryVm");
                faultcodeSearch.IsEdit = false;
                // Passes the currently selected row to the dialog; any exception while preparing
                // the dialog ends in the catch, which shows the generic EXCEPTION message.
                faultcodeSearch.ThStandard = ThStandard;
                faultcodeSearch.Refresh();
                faultcodeSearch.OnDispose();
                faultcodeSearch.NotfityViewEvent += new EventHandler<ShowEventArgs>(ExcuteNotfityViewEvent);
                this.OnNotfityOpenWindowEvent(new ShowEventArgs("ordinary"));
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
            }
        }

        public System.Windows.Input.ICommand OrdinaryDelCommand
        {
            get
            {
                return new DelegateCommand(this.ExcuteOrdinaryDelCommand);
            }
        }

        void ExcuteOrdinaryDelCommand()
        {
            bool? result = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
            // Both false and null (cancelled or closed) stop here without calling the service.
            if (result != true)
            {
                return;
            }
            try
            {
                string ret = HotelConnect.DeleteHStandard(ThStandard);
                // A null return makes Equals throw, and the catch then shows EXCEPTION. ERROR2 is
                // reported with the ERROR8 text, while ERROR0, ERROR3 and ERROR20 show their own
                // text; each failure leaves the list unchanged.
                if (ret.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
                    return;
                }
                else if (ret.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR8 });
                    return;
                }
                else if (ret.Equals(Constants.ERROR3))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR3 });
                    return;
                }
                else if (ret.Equals(Constants.ERROR20))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR20 });
                    return;
                }
                else
                {
                    // Any other returned string counts as success and triggers a full reload.
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                    this.StandardColl = HotelConnect.SearchHStandard(new THStandard());
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
            }
        }

        #region 公共方法

        void ExcuteNotfityViewEvent(object sender, ShowEventArgs e)
        {
            // The ShowEventArgs received from the dialog is reused to close its window, then the
            // list is re-queried so added or edited rows appear.
            this.OnNotfityCloseWindowEvent(e);
            this.ExcuteSearchCommand(e);
        }

        void ExcuteSearchCommand(ShowEventArgs e)
        {
            //查询
            StandardColl = HotelConnect.SearchHStandard(new THStandard());
        }
        #endregion
    }
}
