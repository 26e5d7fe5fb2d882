/*
 * Holds four yes/no flags for the guest-control settings view: display data name, username,
 * password and port. Each flag is a bound property that raises a change event under its own name.
 * A lazily built SetCommand is exposed for the view to bind.
 */
using Common.Command;
using Common.ViewModelBase;
using GalaSoft.MvvmLight;
using Model.GuestControlSystem;
using Model.LockBoardSystem;
using Model.PoliceSystem;
using Model.ServiceConnect;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;


namespace Backstage.ViewModel
{
    public class GuestControlSettingVM : BaseViewModel,INotifyPropertyChanged
    {
        private RelayCommand _SetCommand;
        /// <summary>
        /// All four flags start true and stay that way until a setter or a two-way binding changes
        /// them.
        /// </summary>
        private bool _IsDisplayDataName = true;
        private bool _IsUsername = true;
        private bool _IsPassword = true;
        private bool _IsPort = true;

        public GuestControlSettingVM()
        {
         
        }
        public ICommand SetCommand
        {
            get
            {
                // The command is built on first read and cached in _SetCommand, so every binding
                // gets the same instance; the command parameter is ignored.
                return _SetCommand ?? (_SetCommand = new RelayCommand(param => SetCom()));
            }
        }
        private void SetCom()
        {
           
        }
        public bool IsDisplayDataName
        {
            get { return _IsDisplayDataName; }

            set
            {
                _IsDisplayDataName = value;
                RaisePropertyChanged("IsDisplayDataName");
            }
        }
        public bool IsUsername
        {
            get { return _IsUsername; }

            set
            {
                _IsUsername = value;
                RaisePropertyChanged("IsUsername");
            }
        }
        public bool IsPassword
        {
            get { return _IsPassword; }

            set
            {
                _IsPassword = value;
                RaisePropertyChanged("IsPassword");
            }
        }

        public bool IsPort
        {
            get { return _IsPort; }

            set
            {
                _IsPort = value;
                RaisePropertyChanged("IsPort");
            }
        }
    }

}
