/*
 * Offers a list of choices for one system constant: the options come from its comma-separated
 * _second_value, and the chosen option is written into _first_value, which is also what is shown
 * until the user picks something.
 */
using System;
using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Microsoft.Practices.Unity;
using Common;
using Common.Command;
using Model.ServiceConnect;
using Common.Event;
using CustomWPFColorPicker;
using System.Windows;
using Model.WebServiceConnect;


namespace GlobalParametersSetting.ViewModel
{
    public class ComBoxVm : BaseViewModel
    {
        public ComBoxVm(THSysConstant thSys)
        {
            this.ThSysConstant = thSys;
            // Splitting "a,b,c" gives three options; an empty _second_value gives a single empty
            // option.
            var values = ThSysConstant._second_value.Split(',');
            foreach (var value in values)
            {
                this.SCollection.Add(value);
            }

        }
        #region 属性
        private string _selectString;
        /// <summary>
        /// 选择的值
        /// </summary>
        public string SelectString
        {
            // A null or empty selection falls back to the stored _first_value, so the stored
            // choice is shown before any pick.
            get
            {
                if (string.IsNullOrEmpty(_selectString))
                {
                    return ThSysConstant._first_value;
                }

                return _selectString;
            }
            set
            {
                _selectString = value;
                this.RaisePropertyChanged("SelectString");
                // The getter is used here, so setting null or empty reads back _first_value, the
                // values compare equal and nothing is written; the constant changes only when the
                // pick differs.
                if (ThSysConstant._first_value != SelectString)
                {
                    ThSysConstant._first_value = SelectString;
                    Console.WriteLine(ThSysConstant._first_value);
                }
            }
        }



        private ObservableCollection<string> _sCollection;
        /// <summary>
        /// 各类型数据集合
        /// </summary>
        public ObservableCollection<string> SCollection
        {
            // Created on first read, so the constructor can add options through this getter.
            get { return _sCollection ?? (_sCollection = new ObservableCollection<string>()); }
            set
            {
                _sCollection = value;
                this.RaisePropertyChanged("SCollection");
            }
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
        #endregion
    }
}
