namespace Common.ViewModelBase
{
    /// <summary>
    /// 页面操作状态
    /// </summary>
    public enum ViewModelStatus
    {
        None
    }
}
