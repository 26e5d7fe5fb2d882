// Stand-in for Top.Api.TopResponse of the Taobao Open Platform SDK (TopSdk.dll): the error fields
// every platform response carries.
namespace Top.Api
{
    public abstract class TopResponse
    {
        public string ErrCode { get; set; }
        public string ErrMsg { get; set; }
        public string SubErrCode { get; set; }
        public string SubErrMsg { get; set; }
        public string Body { get; set; }

        public bool IsError
        {
            get { return !string.IsNullOrEmpty(ErrCode) || !string.IsNullOrEmpty(SubErrCode); }
        }
    }
}
