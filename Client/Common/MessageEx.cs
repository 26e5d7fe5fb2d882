/*
 * Sends notifications between parts of the client. Room-state refresh requests go through the MVVM
 * Light default Messenger as a string message tagged with RefreshRoomStateToken. Notification
 * pushes go to the server channel, stamped with the current user and hotel.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using MELREVIO.Server.Service.MsgPush;
using MsgPush.Contract.Enums;

namespace Common
{
    /// <summary>
    /// 界面间通知：房态变化后请房态界面刷新相应房间
    /// </summary>
    public class MessageEx
    {
        /// <summary>
        /// 消息标记（房态图所收）：内容为逗号分隔的房间代码
        /// </summary>
        public const string RefreshRoomStateToken = "刷新房态";

        public static void RefreshRoomStateEx(string roomCode)
        {
            if (string.IsNullOrEmpty(roomCode))
            {
                return;
            }
            // The token travels as the message's Notification text rather than as a Messenger
            // token, so receivers registered for NotificationMessage<string> must compare that
            // text.
            Messenger.Default.Send(new NotificationMessage<string>(roomCode, RefreshRoomStateToken));
        }

        public static void RefreshRoomStateEx(List<string> roomCodes)
        {
            if (roomCodes == null || roomCodes.Count == 0)
            {
                return;
            }
            // Several codes are sent as one message; for example, ["101","102"] becomes "101,102".
            RefreshRoomStateEx(string.Join(",", roomCodes));
        }

        /// <summary>Pushes a notification (e.g. a check-room request) to the hotel's client modules named.</summary>
        public static void SendNotificationMsgEx(string message, MsgType msgType, List<Module> modules, string title)
        {
            ChannelManager.Instance.PushNotificationMsg(message, msgType, modules, User.GetUser()._user_id, User.GetHotel()._hotel_code, title);
        }
    }
}
