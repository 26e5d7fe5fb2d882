/*
 * Lists bank accounts for the account maintenance view and offers commands to add, edit and switch
 * accounts on or off. The list comes from WareHouseConnect.SearchHBankAccount with an empty filter
 * object and "0". Add and edit open the AddBankAccount dialog modally and reload the list once it
 * closes. The stop command flips an account's state through HotelConnect.UpdateHBankAccount and
 * then reloads the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Event;
using Common.ViewModelBase;
using DepotManagement.ChildWindow;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.ViewModel;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// 账户维护
    /// </summary>
    public class AccountMaintenanceViewModel : BaseViewModel
    {
        /// <summary>
        /// 银行账户list
        /// </summary>
        private ObservableCollection<THBankAccount> _HBankAccountList;
        /// <summary>
        /// 新增银行账户
        /// </summary>
        private THBankAccount _addHBankAccount;

        public AccountMaintenanceViewModel()
        {
            // The list is loaded as soon as the view model is built, so the bound grid starts
            // filled.
            this.Refresh();
        }

        /// <summary>
        /// 刷新账户
        /// </summary>
        public void Refresh()
        {
            // Assigning through the property raises HBankAccountList change notifications, so a
            // bound grid switches to the collection returned by the service.
            HBankAccountList = new ObservableCollection<THBankAccount>();
            THBankAccount tha = new THBankAccount();
            HBankAccountList = WareHouseConnect.SearchHBankAccount(tha, "0");
        }

        /// <summary>
        /// 银行账户list
        /// </summary>
        public ObservableCollection<THBankAccount> HBankAccountList
        {
            get
            {
                // The getter never returns null: an unset or null field is replaced by an empty
                // collection.
                if (_HBankAccountList == null)
                {
                    _HBankAccountList = new ObservableCollection<THBankAccount>();
                }
                return _HBankAccountList;
            }
            set
            {
                _HBankAccountList = value;
                this.RaisePropertyChanged("HBankAccountList");
            }
        }
        /// <summary>
        /// 新增银行账户
        /// </summary>
        public THBankAccount AddHBankAccount
        {
            get
            {
                if (_addHBankAccount == null)
                {
                    // Lazily creates a fresh HBankAccount, so bindings to AddHBankAccount never
                    // see null.
                    _addHBankAccount = new HBankAccount();
                }
                return _addHBankAccount;
            }
            set
            {
                _addHBankAccount = value;
                this.RaisePropertyChanged("AddHBankAccount");
            }
        }

        /// <summary>
        /// 打开增加银行账户页面
        /// </summary>
        /// <param name="obj"></param>
        private void ExecAdd(object obj)
        {
            // A command parameter that is not a THBankAccount becomes null, and the dialog's view
            // model then starts from a new account.
            THBankAccount h = obj as THBankAccount;
            AddBankAccount addBank = new AddBankAccount(h);
            addBank.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the dialog closes, so Refresh runs after every save or
            // cancel.
            addBank.ShowDialog();
            this.Refresh();
        }

        /// <summary>
        /// 是否走保存方法
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanExec(object obj)
        {
            return true;
        }

        /// <summary>
        /// 增加银行账户
        /// </summary>
        public DelegateCommand<object> AddCommand
        {
            get
            {
                // Each read creates a new command instance; CanExec always returns true, so the
                // command is always enabled.
                return new DelegateCommand<object>(ExecAdd, CanExec);
            }
        }

        /// <summary>
        /// 停用
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return new DelegateCommand<THBankAccount>(this.ExcuteStopCommand);
            }
        }

        /// <summary>
        /// 停止启用银行账户ExcuteStopCommand
        /// </summary>
        /// <param name="obj"></param>
        private void ExcuteStopCommand(THBankAccount obj)
        {
            // The clicked row becomes AddHBankAccount, which raises its change notification before
            // the update.
            AddHBankAccount = obj;
            THBankAccount ths = new THBankAccount() { _id = AddHBankAccount._id };
            bool bo = false;
            // The state toggles: 1 becomes 0, and anything else (0 or null) becomes 1. Only the id
            // and the new state are sent.
            if (AddHBankAccount._state == 1 && AddHBankAccount._state!=null)
            {
                ths =new  THBankAccount() { _id = AddHBankAccount._id, _state = 0 };
            }
            else
            {
                ths = new THBankAccount() { _id = AddHBankAccount._id, _state = 1 };
            }
            //调用方法修改状态
            bo = HotelConnect.UpdateHBankAccount(ths, new TWUnitAccount());
            // On failure a general error message is shown and the list is left unchanged.
            if (bo == false)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = Common.Constants.ERROR0
                });
                return;
            }
            // The current collection is emptied before a new one is fetched from the service and
            // assigned.
            HBankAccountList.Clear();
            THBankAccount tha = new THBankAccount();
            try
            {
                HBankAccountList = WareHouseConnect.SearchHBankAccount(tha, "0");
            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// 修改银行账户
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new DelegateCommand<THBankAccount>(this.ExcuteEditCommand);
            }
        }

        /// <summary>
        /// 修改银行账户ExcuteEditCommand
        /// </summary>
        /// <param name="obj"></param>
        private void ExcuteEditCommand(THBankAccount obj)
        {
            THBankAccount ths = obj;
            // The row object itself goes to the dialog, so edits bound to it show in the row. The
            // Refresh below then replaces the row with data freshly loaded from the service.
            AddBankAccount addBank = new AddBankAccount(ths);
            addBank.Owner = Application.Current.MainWindow;
            // The header is set before ShowDialog, so the dialog opens with the edit title.
            addBank.Header = "修改账户";
            addBank.ShowDialog();
            this.Refresh();
        }


    }
}
