// Stand-in for the LockPYHDKey2006 door-lock card encoder library (LockType.LockPYHDKey2006): no encoder is connected,
// so every call fails and nothing is read.
using System.Text;

namespace LockType.LockPYHDKey2006
{
    public static class LockPYHDKey2006
    {
        /// <summary>The code every call returns: no encoder (success would be 1).</summary>
        private const int NoDevice = -1;

        /// <summary>The text last read from a card; empty, as no card is read.</summary>
        public static StringBuilder sRom = new StringBuilder();

        /// <summary>Writes a guest card for the room; returns 1 on success.</summary>
        public static int WriteGuestKey(StringBuilder cardNo, int build, int floor, int room, int level, string checkOutTime)
        {
            return NoDevice;
        }

        /// <summary>Writes a card that stops the given lock; returns 1 on success.</summary>
        public static int WriteKeyStop(StringBuilder productSeries, int build, int floor, int room)
        {
            return NoDevice;
        }

        /// <summary>Puts the text for a return code into errInfo.</summary>
        public static void GetErrInfo(int retCode, StringBuilder errInfo)
        {
            errInfo.Append(retCode == NoDevice ? "未连接发卡器" : "错误代码 " + retCode);
        }
    }
}
