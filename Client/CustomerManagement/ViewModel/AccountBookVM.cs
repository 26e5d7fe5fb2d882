using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.HotelService;
using Model.ServiceConnect;

namespace CustomerManagement.ViewModel
{
    /// <summary>挂账账簿选择: the account books of one company or intermediary.</summary>
    public class AccountBookVM : Common.ViewModelBase.BaseViewModel
    {
        private THAccountBook _current;

        /// <param name="codes">customer code, customer name, kind title ("单位名称：", "中介名称：", "OTA名称")</param>
        public AccountBookVM(List<string> codes)
        {
            CustomerName = codes.Count > 1 ? codes[1] : null;
            KindTitle = codes.Count > 2 ? codes[2] : null;
            var filter = new THAccountBook { ArchivesNo = codes[0], HotelCode = Common.User.GetHotel()._hotel_code };
            var page = HotelConnect.SearchHAccountBook(filter);
            AccountBookList = page == null ? new ObservableCollection<THAccountBook>() : page.List;
        }

        public string CustomerName { get; private set; }

        public string KindTitle { get; private set; }

        public ObservableCollection<THAccountBook> AccountBookList { get; private set; }

        /// <summary>The row highlighted in the list.</summary>
        public THAccountBook Current
        {
            get { return _current; }
            set { _current = value; RaisePropertyChanged("Current"); }
        }

        /// <summary>The book chosen when the window closed (null when none was chosen).</summary>
        public THAccountBook SelectedAccountBook { get; set; }
    }
}
