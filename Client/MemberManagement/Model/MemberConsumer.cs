using System.Collections.ObjectModel;
using Model;
using Model.HotelModels;
using Model.UserService;

namespace MemberManagement.ViewModel
{
    /// <summary>
    /// One row of the member consumption query: the consumption and, once loaded, the accounts of its order.
    /// </summary>
    public class MemberConsumer : ModelsBase
    {
        private TMemberCousume _tuMemberCousume;
        public TMemberCousume TuMemberCousume
        {
            get { return _tuMemberCousume; }
            set
            {
                _tuMemberCousume = value;
                RaisePropertyChanged("TuMemberCousume");
            }
        }

        private ObservableCollection<Accounts> _thAccountsObc;
        public ObservableCollection<Accounts> ThAccountsObc
        {
            get { return _thAccountsObc; }
            set
            {
                _thAccountsObc = value;
                RaisePropertyChanged("ThAccountsObc");
            }
        }
    }
}
