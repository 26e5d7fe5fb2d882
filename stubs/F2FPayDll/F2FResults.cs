// Stand-in for the Alipay face-to-face payment SDK (F2FPayDll.dll, namespaces Com.Alipay.*) and
// the Alipay open-API responses it wraps (AopSdk.dll, Aop.Api.Response): the result types the
// server reads after a payment or refund.
using System.Security;
using Aop.Api.Response;

namespace Com.Alipay.Model
{
    public enum ResultEnum
    {
        SUCCESS,
        FAILED,
        UNKNOWN
    }
}

namespace Com.Alipay.Business
{
    public class AlipayF2FPayResult
    {
        public Com.Alipay.Model.ResultEnum Status { get; set; }
        public AlipayTradePayResponse response { get; set; }
    }

    public class AlipayF2FRefundResult
    {
        public Com.Alipay.Model.ResultEnum Status { get; set; }
        public AlipayTradeRefundResponse response { get; set; }

        /// <summary>The result as XML, for the log.</summary>
        public string ToXmlPrintString()
        {
            var r = response ?? new AlipayTradeRefundResponse();
            return "<AlipayF2FRefundResult><Status>" + Status + "</Status><Code>" + SecurityElement.Escape(r.Code)
                   + "</Code><Msg>" + SecurityElement.Escape(r.Msg) + "</Msg><SubCode>" + SecurityElement.Escape(r.SubCode)
                   + "</SubCode><SubMsg>" + SecurityElement.Escape(r.SubMsg) + "</SubMsg><RefundFee>"
                   + SecurityElement.Escape(r.RefundFee) + "</RefundFee></AlipayF2FRefundResult>";
        }
    }
}

namespace Aop.Api.Response
{
    public abstract class AopResponse
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string SubCode { get; set; }
        public string SubMsg { get; set; }
        public string Body { get; set; }
    }

    public class AlipayTradePayResponse : AopResponse
    {
        public string BuyerLogonId { get; set; }
        public string TotalAmount { get; set; }
    }

    public class AlipayTradeRefundResponse : AopResponse
    {
        public string RefundFee { get; set; }
    }
}
