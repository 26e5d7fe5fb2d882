using System;
using System.Windows.Input;
using Common.Command;
using Common.ViewModelBase;

namespace CheckIn.ViewModel
{
    /// <summary>
    /// View model of the remark dialog. Cancel stays true unless the user confirms, so closing the
    /// window any other way keeps the caller's remark.
    /// </summary>
    public class RemarkMV : BaseViewModel
    {
        private string _txtremark;

        public RemarkMV(string remark)
        {
            _txtremark = remark;
            Cancel = true;
        }

        public event EventHandler RequestClose;

        public string Txtremark
        {
            get { return _txtremark; }
            set
            {
                _txtremark = value;
                RaisePropertyChanged("Txtremark");
            }
        }

        public bool Cancel { get; private set; }

        private RelayCommand _okCommand;
        public ICommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(param => { Cancel = false; RequestClose?.Invoke(this, EventArgs.Empty); })); }
        }

        private RelayCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(param => { Cancel = true; RequestClose?.Invoke(this, EventArgs.Empty); })); }
        }
    }
}
