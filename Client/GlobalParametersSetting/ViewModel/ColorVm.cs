/*
 * Holds one system constant and raises a change notification when it is replaced; it does no
 * conversion, so a view binds straight to the constant's fields.
 */
using System.Windows;

using Common.ViewModelBase;
using Model.HotelService;

namespace GlobalParametersSetting.ViewModel
{
    public class ColorVm : BaseViewModel
    {
        public ColorVm(THSysConstant thSys)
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
