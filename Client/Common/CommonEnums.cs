namespace Common
{
    /// <summary>
    /// 客户端共用的运行时选择
    /// </summary>
    public static class CommonEnums
    {
        /// <summary>
        /// 报表中心当前选择的酒店代码
        /// </summary>
        public static string ReportHotelCode;
    }
}
