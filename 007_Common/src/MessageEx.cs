using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace Common
{
    /// <summary>
    /// 界面间通知：房态变化后请房态界面刷新相应房间
    /// </summary>
    public class MessageEx
    {
        /// <summary>
        /// 消息标记：内容为逗号分隔的房间代码
        /// </summary>
        public const string RefreshRoomStateToken = "RefreshRoomStateEx";

        public static void RefreshRoomStateEx(string roomCode)
        {
            if (string.IsNullOrEmpty(roomCode))
            {
                return;
            }
            Messenger.Default.Send(new NotificationMessage<string>(roomCode, RefreshRoomStateToken));
        }

        public static void RefreshRoomStateEx(List<string> roomCodes)
        {
            if (roomCodes == null || roomCodes.Count == 0)
            {
                return;
            }
            RefreshRoomStateEx(string.Join(",", roomCodes));
        }
    }
}
