/*
 * One line of a detail or summary bill; CommonPrint.Print sets PrintFormat on every line to the
 * template folder name before rendering.
 */
namespace PrintDocument.PrintModel
{
    /// <summary>
    /// 账单明细行
    /// </summary>
    public class BillInfo
    {
        public string Time { get; set; }

        public string RoomNo { get; set; }

        public string BusinessItem { get; set; }

        public string BusinessDetails { get; set; }

        public string Count { get; set; }

        public string Money { get; set; }

        public decimal? Payment { get; set; }

        public string Operator { get; set; }

        /// <summary>单据格式：76、76_L、76_R、HalfA4、One_ThirdA4</summary>
        public string PrintFormat { get; set; }
    }
}
