using System.Collections.Generic;
using System;

namespace Model.UserModels
{
    /// <summary>
    /// 入住标准: one entry of a stay-standard picker (normal, special plan, hourly or free standard).
    /// </summary>
    public partial class CheckInStandard
    {
        public string StandardCode { get; set; }

        public string StandardName { get; set; }

        /// <summary>The standard's check-out time of day.</summary>
        public DateTime? OutTime { get; set; }

        /// <summary>Hours of an hourly standard.</summary>
        public float? TimeLength { get; set; }
    }

    /// <summary>
    /// 订单查询类型: one entry of an order-kind filter (Constants.Ordertype…).
    /// </summary>
    public class OrderInquiryType
    {
        public string OrderType { get; set; }
    }

    /// <summary>
    /// 订单查询日期: one entry of a date-range filter (Constants.Orderdate…).
    /// </summary>
    public class OrderInquiryDate
    {
        public string OrderDate { get; set; }
    }
}

namespace Model.HotelService
{
    /// <summary>One page of rows and its paging state (the server's Page&lt;T&gt;) as the folio reads it.</summary>
    public class Page<T>
    {
        public System.Collections.ObjectModel.ObservableCollection<T> List { get; set; } = new System.Collections.ObjectModel.ObservableCollection<T>();

        public Model.UserService.PageUtil PageUtilAcc { get; set; }
    }

    /// <summary>A print model's CanPrint value: 0 when the document's setting forbids printing, 1 when it may print.</summary>
    public enum CanPrint
    {
        None = 0,
        Print = 1
    }

    /// <summary>The ResultCode of a check-out response (CheckOutResponse.ResultCode).</summary>
    public static class ResultCodeEnum
    {
        public const string ResultSuccess = "Success";
    }

}

namespace Model.UserModels
{
    public partial class AccountsOrder : Model.ServiceConnect.IRowModel
    {
        /// <summary>客户: the stay's market type, as the server's GuestSource.</summary>
        public string GuestSource
        {
            get { return _market_type; }
        }

        /// <summary>总消费: what the order was charged (row key consume_total_money).</summary>
        public decimal? ConsumeTotalMoney { get; set; }

        /// <summary>An order row gives the folio's relation code and guest name as well as the order's own fields.</summary>
        public void FillFromRow(System.Collections.IDictionary row)
        {
            RelaCode = RelaCode ?? _rela_code;
            Name = Name ?? _name;
        }

        /// <summary>The folio's order as the user service's order record (the folio order carries the order's fields).</summary>
        public static implicit operator Model.UserService.TUOrder(AccountsOrder order)
        {
            return Model.ServiceConnect.Conv.To<Model.UserService.TUOrder>(order);
        }
    }
}

namespace Model.HotelService
{
    public partial class RefundPrintModelS
    {
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string CollectionId
        {
            get { return _collection_id; }
            set { _collection_id = value; }
        }

        /// <summary>The refund's transaction number, printed on the refund slip.</summary>
        public string RefundId { get; set; }

        /// <summary>The refunded amount in figures and words.</summary>
        public string Money { get; set; }

        /// <summary>How the refund was paid back (Alipay or WeChat refund).</summary>
        public string PayWay { get; set; }
    }
}

namespace CustomerManagement.Bussiness
{
    /// <summary>The payments under one account number combined: the first payment and the total paid, which is what may be refunded.</summary>
    public class CombinedPayments<TAccount, TMoney>
    {
        public CombinedPayments(TAccount thAccount, decimal? canRefund)
        {
            ThAccount = thAccount;
            CanRefund = canRefund;
        }

        public TAccount ThAccount { get; }

        public decimal? CanRefund { get; }
    }
}

namespace Model.HotelModels
{
    public partial class UnitAccountModel
    {
        /// <summary>What is left of a company's credit line (单位挂账剩余额度).</summary>
        public decimal? _dwgzsyed { get; set; }

        /// <summary>What is left of an agency's credit line (挂账剩余额度).</summary>
        public decimal? _gzsyed { get; set; }
    }
}

namespace Model.ServiceConnect
{
    public static partial class HotelConnect
    {
        /// <summary>SaveTemporaryByAddParkingRecord with the parking record as the account dialogs hold it.</summary>
        public static string SaveTemporaryByAddParkingRecord(Model.HotelService.THAccounts[] hAccountslist, string flag, string orderNo, List<Model.HotelService.TUBreakfastVoucher> tuBreakFast, Model.HotelService.TUParkingManagement pm)
        {
            return SaveTemporaryByAddParkingRecord(hAccountslist, flag, orderNo, tuBreakFast, Conv.To<Model.UserService.TUParkingManagement>(pm));
        }
    }
}

namespace Model.HotelService
{
    /// <summary>A refund row: the server sends the account entry's columns flat; the window reads them through ThAccount.</summary>
    public partial class RefundAccounts : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            if (ThAccount == null)
            {
                ThAccount = (THAccounts)Model.ServiceConnect.Conv.FromRow(row, typeof(THAccounts));
            }
        }
    }
}
