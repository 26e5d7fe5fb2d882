/*
 * Edits a supplier through a copy held in AddSupplier and saves it, together with its opening
 * payables schedule, through WareHouseConnect. The constructor either starts a blank supplier that
 * is not stopped, or copies the given one field by field. IsNew depends on a missing _id, and Save
 * reads it to decide whether to draw a code and fill the schedule. SaveCommand runs Save, then
 * shows success and sends "Close" to the AddSupplier child window. CloseCommand sends the same
 * message without saving.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.WWarehouseService;
using System;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// Adds a supplier with its opening payable, or edits one. A new supplier gets its code from the serial
    /// numbers; the opening amount starts its payables schedule.
    /// </summary>
    public class AddSupplierViewModel : BaseViewModel
    {
        private TWSupplier _addSupplier;
        private decimal? _initialAmount;
        private string _errorTip;

        public AddSupplierViewModel(TWSupplier tws)
        {
            // Because each field is copied, edits typed in the window never reach the passed-in
            // row, so a cancelled window leaves it unchanged.
            _addSupplier = tws == null
                ? new WSupplier { _stop = 0 }
                : new TWSupplier
                {
                    _id = tws._id,
                    _supplier_code = tws._supplier_code,
                    _supplier_title = tws._supplier_title,
                    _linkman = tws._linkman,
                    _tel = tws._tel,
                    _address = tws._address,
                    _fax = tws._fax,
                    _remark = tws._remark,
                    _stop = tws._stop
                };
        }

        /// <summary>True when a new supplier is being added (the opening amount applies only then).</summary>
        public bool IsNew
        {
            get { return string.IsNullOrEmpty(AddSupplier._id); }
        }

        public TWSupplier AddSupplier
        {
            get { return _addSupplier; }
            set { _addSupplier = value; RaisePropertyChanged("AddSupplier"); }
        }

        public decimal? InitialAmount
        {
            get { return _initialAmount; }
            set { _initialAmount = value; RaisePropertyChanged("InitialAmount"); }
        }

        public string ErrorTip
        {
            get { return _errorTip; }
            set { _errorTip = value; RaisePropertyChanged("ErrorTip"); }
        }

        public DelegateCommand SaveCommand
        {
            get { return new DelegateCommand(ExecSave); }
        }

        public DelegateCommand CloseCommand
        {
            get { return new DelegateCommand(() => Messenger.Default.Send<string, ChildWindow.AddSupplier>("Close")); }
        }

        /// <summary>Saves the supplier; false (with ErrorTip) when the name is missing or the server refuses it.</summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(AddSupplier._supplier_title))
            {
                ErrorTip = "供应商名称不能为空";
                return false;
            }
            // For an edited supplier the schedule is sent with only its creation time set, so
            // InitialAmount has no effect.
            var schedule = new TWSupplierSchedule { _create_time = DateTime.Now };
            if (IsNew)
            {
                // The code is drawn before the save. After a refused save _id is still empty, so a
                // retry draws a fresh code.
                AddSupplier._supplier_code = WareHouseConnect.GetSerialNo("GYS");
                schedule._supplier_code = AddSupplier._supplier_code;
                // A blank amount becomes 0, and the opening balance starts equal to the opening
                // amount: 500 gives an amount of 500 and a balance of 500.
                schedule._initial_amount = InitialAmount ?? 0;
                schedule._initial_balance = InitialAmount ?? 0;
            }
            string result = WareHouseConnect.UpdateorAddWSupplier(AddSupplier, schedule);
            // The server answers "1" for success and "0" for a generic failure, which is shown as
            // Constants.ERROR0. Any other text is shown as the message itself.
            if (result != "1")
            {
                ErrorTip = result == "0" ? Constants.ERROR0 : result;
                return false;
            }
            return true;
        }

        private void ExecSave()
        {
            if (Save())
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                Messenger.Default.Send<string, ChildWindow.AddSupplier>("Close");
            }
        }
    }
}
