// Stand-in for the server's Alipay face-to-face payment client (MELREVIO.Server.Common.Alif2fAPI,
// which charged a customer's payment code and refunded trades for one hotel). Alipay cannot be
// reached from this machine: every payment answers FAILED (trade not paid) and every refund
// answers FAILED (no paid trade to refund).
using System;
using System.Globalization;
using Aop.Api.Response;
using Com.Alipay.Business;
using Com.Alipay.Model;

namespace MELREVIO.Server.Common
{
    public class Alif2fAPI
    {
        private const string NotPaidCode = "ACQ.TRADE_NOT_PAID";
        private const string NotPaidMessage = "trade not paid: the payment platform is not reachable from this machine";

        private readonly string qlyHotelCode;

        /// <param name="qlyHotelCode">The hotel's code on the platform.</param>
        public Alif2fAPI(string qlyHotelCode)
        {
            this.qlyHotelCode = qlyHotelCode;
        }

        /// <summary>Trade number of the last payment attempt.</summary>
        public string f2fPayOrderNo;

        /// <summary>Request number of the last refund attempt.</summary>
        public string f2fRefundRequestNo;

        /// <summary>Charges the customer's payment code; the answer is always "not paid".</summary>
        public AlipayF2FPayResult AliF2FPay(string outTradeNo, string authCode, decimal amount, string operatorId, string subject, string goodsDetail)
        {
            f2fPayOrderNo = string.IsNullOrEmpty(outTradeNo)
                ? DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + qlyHotelCode
                : outTradeNo;
            return new AlipayF2FPayResult
            {
                Status = ResultEnum.FAILED,
                response = new AlipayTradePayResponse
                {
                    Code = "40004",
                    Msg = "Business Failed",
                    SubCode = NotPaidCode,
                    SubMsg = NotPaidMessage,
                    Body = string.Empty,
                    BuyerLogonId = string.Empty,
                    TotalAmount = "0.00"
                }
            };
        }

        /// <summary>Refunds part of a paid trade; no trade is ever paid here, so it always fails.</summary>
        public AlipayF2FRefundResult AliF2FRefund(string tradeNo, double refundAmount, string reason)
        {
            f2fRefundRequestNo = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + qlyHotelCode;
            return new AlipayF2FRefundResult
            {
                Status = ResultEnum.FAILED,
                response = new AlipayTradeRefundResponse
                {
                    Code = "40004",
                    Msg = "Business Failed",
                    SubCode = NotPaidCode,
                    SubMsg = NotPaidMessage,
                    Body = string.Empty,
                    RefundFee = "0.00"
                }
            };
        }
    }
}
