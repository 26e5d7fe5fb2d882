using System.Collections.ObjectModel;
using Model.HotelModels;
using Model.UserModels;
using Reception.AccountsProcessView;

namespace Reception.Bussiness
{
    /// <summary>
    /// NoShow房费: the no-show charge window for a reservation, posted at once.
    /// </summary>
    public class NoShow : NoShowRoomChargeWindow
    {
        public NoShow(DestineManagementBusModel model)
            : base(new AccountsOrder
            {
                _order_no = model._Reserve._order_no,
                _name = model._Reserve._name,
                Uname = model._Reserve._groupname
            }, new ObservableCollection<Accounts>(), "0")
        {
        }
    }
}
