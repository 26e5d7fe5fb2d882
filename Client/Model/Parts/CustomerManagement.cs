// What the CustomerManagement part and its readers (Reception refunds, Reports) need of Model.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Model.HotelService;
using Model.ServiceConnect;

namespace CustomerManagement.Bussiness
{
    /// <summary>The account screens' side of an account entry row (see Parts/Reports.cs): ticking, and a book row.</summary>
    public partial class AClearingModel : INotifyPropertyChanged, IRowModel
    {
        private bool _isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Whether the row is ticked for settling.</summary>
        public bool _IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("_IsChecked")); }
        }

        /// <summary>The account book (when the row stands for a book).</summary>
        public THAccountBook _AccountBook { get; set; }

        /// <summary>Name of the entry's settlement item.</summary>
        public string _business_name { get; set; }

        /// <summary>Name of the entry's hotel.</summary>
        public string _hotelname { get; set; }

        /// <summary>An entry row (t_h_unit_account columns plus room_no, name, business_name) holds its entry.</summary>
        public void FillFromRow(System.Collections.IDictionary row)
        {
            if (_UnitAccount == null)
            {
                _UnitAccount = (THUnitAccount)Conv.FromRow(row, typeof(THUnitAccount));
            }
        }

        public static ObservableCollection<AClearingModel> FromRows(List<Dictionary<object, object>> rows)
        {
            return Conv.To<ObservableCollection<AClearingModel>>(rows) ?? new ObservableCollection<AClearingModel>();
        }

        public static Model.UserModels.DataPage<AClearingModel> FromRows(Model.UserModels.DataPage<Dictionary<object, object>> page)
        {
            if (page == null)
            {
                return null;
            }
            return new Model.UserModels.DataPage<AClearingModel>
            {
                List = FromRows(new List<Dictionary<object, object>>(page.List)),
                PageUtil = page.PageUtil,
                PageUtilAcc = page.PageUtil
            };
        }
    }
}

namespace Model.HotelService
{
    public partial class THUnitAccount
    {
        /// <summary>The settlement item's name shown on a settling line (client side only).</summary>
        public string _business_detail_like1 { get; set; }
    }

    public partial class THAccountBook
    {
        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string SettleMen
        {
            get { return _settle_men; }
            set { _settle_men = value; }
        }
    }
}
