/*
 * Plain data holders with no behavior. One carries identifiers, a pay type and three decimal
 * amounts. The other carries guest and order details as strings, plus a list of per-day prices.
 * Nothing validates or links the values, so callers fill and read the properties directly.
 */
using System.Collections.Generic;

namespace MELREVIO.Server.Service.Jms.Models
{
    public class Zhszbookrq
    {
        private string _zhorderId;
        private string _orderId;
        private string _hotelCode;
        private string _payType;
        private decimal _roomAmount;
        private decimal _depositAmount;
        private decimal _ticketAmount;
        /// <summary>
        /// Sets the same defaults the runtime would give: strings are null and amounts are zero, so
        /// an unset amount reads as 0 rather than as missing.
        /// </summary>
        public Zhszbookrq()
        {
            _zhorderId = null;
            _orderId = null;
            _hotelCode = null;
            _payType = null;
            _roomAmount = 0M;
            _depositAmount = 0M;
            _ticketAmount = 0M;
        }
        /// <summary>
        /// The public name is zhOrderId while the field is _zhorderId; callers only ever see the
        /// property spelling.
        /// </summary>
        public string zhOrderId
        {
            get { return _zhorderId; }
            set { _zhorderId = value; }
        }
        public string orderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }
        public string hotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string payType
        {
            get { return _payType; }
            set { _payType = value; }
        }
        public decimal roomAmount
        {
            get { return _roomAmount; }
            set { _roomAmount = value; }
        }
        public decimal depositAmount
        {
            get { return _depositAmount; }
            set { _depositAmount = value; }
        }
        public decimal ticketAmount
        {
            get { return _ticketAmount; }
            set { _ticketAmount = value; }
        }
    }

    public class _OrderGuest
    {
        public string memberCode { get; set; }
        public string hotelCode { get; set; }
        /// <summary>
        /// Order time, prepayment and price are kept as strings, so any parsing or format checks
        /// fall to the code that reads them.
        /// </summary>
        public string orderTime { get; set; }
        public string channel { get; set; }
        public string orderType { get; set; }
        public string name { get; set; }
        public string idNumber { get; set; }
        public string telephone { get; set; }
        public string prepayment { get; set; }
        public string orderState { get; set; }
        public string guestSource { get; set; }
        public string orderNumber { get; set; }
        public string orderPrice { get; set; }
        public string flag { get; set; }
        public string status { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// The list is not initialized, so it is null until assigned; set a list before adding to
        /// it.
        /// </summary>
        public List<OneDayPricePms> OneDayPricePms { get; set; }
    }
    
}
