/*
 * Holds an accounts order for display and, on confirmation, broadcasts a "账务已平" notification
 * through the MVVM Light messenger. The AccountsOrders getter creates an empty order when none is
 * set, so bindings never receive null.
 */
using System.Windows;
using Common.ControlFactory;
using Model.ServiceConnect;

namespace Reception.ViewModel
{
    public class OutVm : Common.ViewModelBase.BaseViewModel
    {
        private Model.UserModels.AccountsOrder _accountsOrders;

        public OutVm(Model.UserModels.AccountsOrder accountsorder)
        {
            AccountsOrders = accountsorder;
        }

       //确认提交账务已平
        public bool OkClick()
        {
            // The message is sent with AccountsProcessVm as the target type, so only recipients of
            // that type get it. True is returned whether or not any recipient is registered.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<GalaSoft.MvvmLight.Messaging.NotificationMessage, AccountsProcessVm>(new GalaSoft.MvvmLight.Messaging.NotificationMessage("账务已平"));
            return true;
        }

        public Model.UserModels.AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new Model.UserModels.AccountsOrder();
                }

                return _accountsOrders;
            }

            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }
    }
}
