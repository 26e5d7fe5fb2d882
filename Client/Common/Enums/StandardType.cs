namespace Common.Enums
{
    /// <summary>
    /// 入住标准类型（与订单的 _standard_type 取值一致）
    /// </summary>
    public enum StandardType : short
    {
        全天 = 1,
        钟点 = 2,
        特殊 = 3,
        免费 = 4
    }
}
