namespace Reception.ViewModel
{
    /// <summary>
    /// 查询时间段: one entry of a period filter (Constants.Orderdate…).
    /// </summary>
    public class RecordDate
    {
        public string Date { get; set; }
    }
}
