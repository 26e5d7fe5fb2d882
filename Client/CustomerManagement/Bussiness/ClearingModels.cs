using Model.HotelService;

namespace CustomerManagement.Bussiness
{
    /// <summary>收款项：a settlement item offered for receiving, rebating or adjusting a receivable.</summary>
    public class RebateModel
    {
        /// <summary>Settlement item code (business type).</summary>
        public string _RebateCode { get; set; }

        /// <summary>Business detail written on the entry.</summary>
        public string _RebateDetial { get; set; }

        /// <summary>Settlement item name.</summary>
        public string _RebateTitle { get; set; }

        public string Remark { get; set; }

        /// <summary>Card or third-party payment id entered with the item.</summary>
        public string RebateThirdCardID { get; set; }
    }

    /// <summary>应收款：one receiving line entered against a receivable, with its item and amount.</summary>
    public class ReceivablesModel
    {
        /// <summary>Whether the line may still be edited in the list.</summary>
        public bool isCanEnable { get; set; } = true;

        public THUnitAccount UnitAccount { get; set; }

        public RebateModel _Rebate { get; set; }

        public decimal _Money { get; set; }

        public string _AccNo { get; set; }

        public string _CardNo { get; set; }
    }
}
