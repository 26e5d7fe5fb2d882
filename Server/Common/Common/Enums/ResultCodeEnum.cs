namespace MELREVIO.Server.Common
{
    /// <summary>The result codes of a check-out response (<c>CheckOutResponse.ResultCode</c>).</summary>
    public static class ResultCodeEnum
    {
        public const string Success = "Success";
        public const string Failure = "Failure";
        public const string Error = "Error";
        public const string 成功 = Success;
        public const string 失败 = Failure;
    }
}
