// Stand-in for the push channel's contract enums (MsgPush.Contract.Enums): the message kinds and
// the receiving client modules that the server names when it pushes a message.
namespace MsgPush.Contract.Enums
{
    /// <summary>Kind of a pushed message.</summary>
    public enum MsgType
    {
        TextMsg = 0,
        MARQUEE,
        NewTask,
        OrderStatus,
        RuleMsg,
        HOUSE,
        CheckInSet,
        ExtensionContent,
        GuestServiceMsg,
        OtherRoomSetting,
        RefreshState,
        RoomChange,
        RoomChanged,
        账号登陆提示,
        TuiDaoDingXiaoXi,
        入住,
        RoomCheckoutHint = 16,
        Room
    }

    /// <summary>Client module a pushed message is meant for.</summary>
    public enum Module
    {
        NOTICE = 0,
        User,
        WEB,
        FrontDesk,
        CLEAR_ROOM,
        RoomStatus,
        RoomTrade,
        前台及管家功能模块,
        RoomServer = 8,
        OC,
        TermService,
        Multimedia,
        MsgPush,
        MsgPushGateway,
        终端设备,
        Floor
    }
}
