/*
 * Carries a cancellation request. It names the order by both the long TaoBaoOrderId and the string
 * OrderId, and reuses the AuthenticationToken shape defined alongside BookRQ, adding a reason, a
 * cancel id and a hard-cancel flag.
 */
using System;

namespace MELREVIO.Server.Service.Jms.Models
{
    /// <summary>
    /// 预订取消
    /// </summary>
    [Serializable]
    public class CancelRQ
    {
        /// <summary>
        /// 认证码
        /// </summary>
        public AuthenticationToken AuthenticationToken
        {
            get;
            set;
        }
        /// <summary>
        /// 淘宝线上订单号
        /// </summary>
        public long TaoBaoOrderId
        {
            get;
            set;
        }
        /// <summary>
        /// 线下预订单号
        /// </summary>
        public string OrderId
        {
            get;
            set;
        }
        /// <summary>
        /// 预定取消原因
        /// </summary>
        public string Reason
        {
            get;
            set;
        }
        /// <summary>
        /// 取消Id
        /// </summary>
        public string CancelId
        {
            get;
            set;
        }
        /// <summary>
        /// 强制取消
        /// </summary>
        public bool HardCancel
        {
            // Defaults to false, so a request that never sets it is an ordinary cancel.
            get;
            set;
        }
    }
}
