/*
 * Adds or edits a warehouse on a copy of the given row and saves it through WareHouseConnect.
 * IsMain maps the check box to _temp, 1 or 0, on that copy. Save checks the name and draws a code
 * with the Constants.WCK prefix only when the warehouse has none. It treats any answer other than
 * Constants.SUCCESS as error text. SaveCommand shows success and sends "Close" to the AddWareHouse
 * child window.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.WWarehouseService;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// Adds a warehouse or edits one (name, main warehouse or not). A new warehouse gets its code from the serial
    /// numbers.
    /// </summary>
    public class AddWareHouseViewModel : BaseViewModel
    {
        private TWWarehouse _wareHouse;
        private string _errorTip;

        public AddWareHouseViewModel(TWWarehouse tw)
        {
            // A new warehouse starts as neither main nor stopped. An edited one is a copy, so the
            // grid row changes only after the list reloads.
            _wareHouse = tw == null
                ? new TWWarehouse { _temp = 0, _stop = 0 }
                : new TWWarehouse { _id = tw._id, _warehouse_code = tw._warehouse_code, _warehouse_title = tw._warehouse_title, _temp = tw._temp, _stop = tw._stop };
        }

        public TWWarehouse WareHouse
        {
            get { return _wareHouse; }
            set { _wareHouse = value; RaisePropertyChanged("WareHouse"); }
        }

        /// <summary>The main warehouse (_temp 1), whose stock the small ones draw on.</summary>
        public bool IsMain
        {
            get { return _wareHouse._temp == 1; }
            // _temp is written straight into the held copy, so the next Save sends the flag with
            // no further mapping.
            set { _wareHouse._temp = value ? 1 : 0; RaisePropertyChanged("IsMain"); }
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
            get { return new DelegateCommand(() => Messenger.Default.Send<string, ChildWindow.AddWareHouse>("Close")); }
        }

        /// <summary>Saves the warehouse; false (with ErrorTip) when the name is missing or the server refuses it.</summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(_wareHouse._warehouse_title))
            {
                ErrorTip = Constants.SElECTWWAREHOUSE;
                return false;
            }
            // A code is drawn only when the field is empty. An edited warehouse keeps its code,
            // and a retry after a refused save reuses the code already drawn.
            if (string.IsNullOrEmpty(_wareHouse._warehouse_code))
            {
                _wareHouse._warehouse_code = WareHouseConnect.GetSerialNo(Constants.WCK);
            }
            string result = WareHouseConnect.UpdateorAddWWarehouse(_wareHouse);
            if (result != Constants.SUCCESS)
            {
                // The server's answer is shown as the error exactly as it came back.
                ErrorTip = result;
                return false;
            }
            return true;
        }

        private void ExecSave()
        {
            if (Save())
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                Messenger.Default.Send<string, ChildWindow.AddWareHouse>("Close");
            }
        }
    }
}
