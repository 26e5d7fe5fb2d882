namespace MELREVIO.Server.Core.Common
{
    /// <summary>
    /// Core constants: results, room states, serial-number keys and session settings.
    /// Code values equal the codes stored in the database (the constant's own name unless stated).
    /// </summary>
    public class Constants
    {
        public const string SUCCESS = "Success";
        public const string FAILURE = "Failure";
        public const string ERROR_NO2 = "会话已失效,请重新登录";
        public const string HASSETMINI = "该房间已设置迷你吧";
        public const string LOWSTORE = "库存不足";

        // room states
        public const string VC = "VC";
        public const string VD = "VD";
        public const string OC = "OC";
        public const string OD = "OD";
        public const string OO = "OO";
        public const string OS = "OS";

        // serial-number keys
        public const string UGUEST = "UGUEST";
        public const string YDPCH = "YDPCH";
        public const string HYA = "HYA";
        public const string WRKD = "WRKD";
        public const string WCKD = "WCKD";
        public const string DDGX = "DDGX";
        public const string CZRELA = "CZRELA";
        public const string UDDH = "UDDH";
        public const string QCID = "QCID";

        /// <summary>1: a user may be logged in at several places; otherwise a new login ends the older sessions.</summary>
        public const int LimitUser = 1;
        /// <summary>Minutes a session stays valid without a call.</summary>
        public const string SessionInvalidTime = "480";
    }
}
