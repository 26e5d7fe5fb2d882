using Common.ViewModelBase;
using Model.HotelService;

namespace GlobalParametersSetting.ViewModel
{
    /// <summary>
    /// Text editor. The text box edits _first_value of the parameter directly.
    /// </summary>
    public class TextBoxVm : BaseViewModel
    {
        public TextBoxVm(THSysConstant thSys)
        {
            this.ThSysConstant = thSys;
        }

        private THSysConstant _thSysConstant;

        public THSysConstant ThSysConstant
        {
            get { return _thSysConstant; }
            set
            {
                _thSysConstant = value;
                this.RaisePropertyChanged("ThSysConstant");
            }
        }
    }
}
