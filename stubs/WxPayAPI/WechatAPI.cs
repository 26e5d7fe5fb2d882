// Stand-in for the server's WeChat Pay client (MELREVIO.Server.Common.WeChatPay.WechatAPI, which
// charged a customer's payment code and refunded payments for one hotel). WeChat Pay cannot be
// reached from this machine: every payment answers "not paid" and every refund answers that
// there is no paid order to refund.
using System;
using System.Globalization;
using WxPayAPI;

namespace MELREVIO.Server.Common.WeChatPay
{
    public class WechatAPI
    {
        private const string Unreachable = "the payment platform is not reachable from this machine";

        private readonly string qlyHotelCode;

        /// <param name="qlyHotelCode">The hotel's code on the platform.</param>
        public WechatAPI(string qlyHotelCode)
        {
            this.qlyHotelCode = qlyHotelCode;
        }

        /// <summary>Refund number of the last refund attempt.</summary>
        public string wechatRefundOrderNo;

        /// <summary>Charges the payment code (amount in fen); the answer is always "not paid".</summary>
        public WxPayData WeChatMicroPay(decimal totalFee, string authCode)
        {
            var data = new WxPayData();
            data.SetValue("return_code", "SUCCESS");
            data.SetValue("return_msg", "OK");
            data.SetValue("result_code", "FAIL");
            data.SetValue("err_code", "NOTPAY");
            data.SetValue("err_code_des", "order not paid: " + Unreachable);
            data.SetValue("total_fee", "0");
            return data;
        }

        /// <summary>Refunds part of a payment (amounts in fen); nothing is ever paid here, so it always fails.</summary>
        public WxPayData WeChatRefund(string transactionId, decimal totalFee, decimal refundFee, string refundAccount, string refundDesc)
        {
            wechatRefundOrderNo = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + qlyHotelCode;
            var data = new WxPayData();
            data.SetValue("return_code", "SUCCESS");
            data.SetValue("return_msg", "OK");
            data.SetValue("result_code", "FAIL");
            data.SetValue("err_code", "ORDERNOTEXIST");
            data.SetValue("err_code_des", "no paid order to refund: " + Unreachable);
            data.SetValue("out_refund_no", wechatRefundOrderNo);
            data.SetValue("refund_fee", "0");
            return data;
        }
    }
}
