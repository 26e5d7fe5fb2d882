/*
 * Ties an integer check flag to one system constant, writing it into _first_value as "0" or "1"
 * and reading it back from there when constructed.
 */
using Common.ViewModelBase;
using Model.HotelService;

namespace GlobalParametersSetting.ViewModel
{
    public class CheckBoxVm : BaseViewModel
    {
        private THSysConstant _thSysConstant;
        private int _isCheck;

        public THSysConstant ThSysConstant
        {
            get { return _thSysConstant; }
            set 
            {
                _thSysConstant = value;
                this.RaisePropertyChanged("ThSysConstant");
            }
        }

        public int IsCheck
        {
            get { return _isCheck; }
            set
            {
                // Only 0 and 1 reach the constant; other numbers change IsCheck alone and leave
                // _first_value unchanged.
                _isCheck = value;
                if (_isCheck == 0)
                {
                    this._thSysConstant._first_value = "0";
                }
                else if (_isCheck == 1)
                {
                    this._thSysConstant._first_value = "1";
                }
                this.RaisePropertyChanged("IsCheck");
            }
        }

        public CheckBoxVm(THSysConstant sysConstant)
        {
            this._thSysConstant = sysConstant;
            // Any stored value besides "0" and "1" keeps _isCheck at int's default 0 and writes
            // nothing back.
            if (this._thSysConstant._first_value == "0")
            {
                this._isCheck = 0;
            }
            else if (this._thSysConstant._first_value=="1")
            {
                this._isCheck = 1;
            }
        }
    }
}
