/*
 * Data for the detail bill, code MXZD, whose printed lines are the entries of BillInfoList.
 */
using System.Collections.Generic;

namespace PrintDocument.PrintModel
{
    /// <summary>
    /// 明细账单
    /// </summary>
    public class DetailBillPrintModel : BasePrintModel
    {
        public string OrderProperty { get; set; }

        public string ClientName { get; set; }

        public string RoomNo { get; set; }

        public string Price { get; set; }

        /// <summary>余额 = 总收款 - 总消费 - 其他合计</summary>
        public string Balance { get; set; }

        /// <summary>
        /// Must not be null, since printing stamps the format on every entry.
        /// </summary>
        public List<BillInfo> BillInfoList { get; set; }
    }
}
