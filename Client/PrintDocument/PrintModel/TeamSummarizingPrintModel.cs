/*
 * Data for both the summary (HZZD) and combined (ZHZD) bills, which share SummarizingRenderer and
 * differ only in template.
 */
using System.Collections.Generic;

namespace PrintDocument.PrintModel
{
    /// <summary>
    /// 汇总账单、综合账单
    /// </summary>
    public class TeamSummarizingPrintModel : BasePrintModel
    {
        public string PublicPay { get; set; }

        public string TeamName { get; set; }

        public string RoomMoney { get; set; }

        public string Deposit { get; set; }

        public string Invoice { get; set; }

        public string OrderSocuce { get; set; }

        public string RoomCount { get; set; }

        public string RoomNoList { get; set; }

        public string Roomprice { get; set; }

        public string OtherMoney { get; set; }

        public string OutMoney { get; set; }

        /// <summary>
        /// Must not be null; printing sets PrintFormat on each entry before rendering.
        /// </summary>
        public List<BillInfo> ConsumeList { get; set; }
    }
}
