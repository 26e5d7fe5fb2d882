using System.Collections.ObjectModel;
using Model.HotelService;
using Model.UserService;

namespace CustomerManagement.Bussiness
{
    /// <summary>协议单位/中介行：a contract company or an intermediary as the lists show it.</summary>
    public class MediaryModel
    {
        public TUMedi _uMedi { get; set; }

        public TUProtocolUnit _uProtocolUnit { get; set; }

        /// <summary>Intermediary type (constant) of the row.</summary>
        public THSysConstant _MediTypeItem { get; set; }

        /// <summary>Contract period text, "begin至end".</summary>
        public string _contract_time { get; set; }

        /// <summary>Credit limit text.</summary>
        public string _AttachItem { get; set; }

        /// <summary>Commission mode of an intermediary.</summary>
        public RebateModel _RebateItem { get; set; }

        /// <summary>Commission ratio, and the ratio paid back.</summary>
        public decimal _ratio { get; set; }

        public decimal _back_ratio { get; set; }

        /// <summary>Whether prices are kept secret (and its opposite, for the pair of radio buttons).</summary>
        public bool _secrecy { get; set; }

        public bool _not_secrecy { get; set; }

        /// <summary>Salesman's name.</summary>
        public string _salesMan { get; set; }

        /// <summary>Check-in standard of the customer.</summary>
        public THStandard _SelectStandard { get; set; }

        /// <summary>Commission per room type (intermediaries).</summary>
        public ObservableCollection<uMedRakeBackModel> _uMedRakeBack { get; } = new ObservableCollection<uMedRakeBackModel>();

        /// <summary>Agreed price per room type (companies).</summary>
        public ObservableCollection<uProtocolPriceModel> _uProtocolPrice { get; } = new ObservableCollection<uProtocolPriceModel>();

        /// <summary>Whether the row may be edited.</summary>
        public bool EditEnable { get; set; } = true;
    }
}
