namespace Common.Utils
{
    /// <summary>
    /// 判断两项是否相等
    /// </summary>
    public delegate bool CompareDelegate<T>(T x, T y);
}
