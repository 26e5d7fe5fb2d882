namespace MELREVIO.Server.Common
{
    /// <summary>t_s_queue.status: the state of a queued SMS (0 waiting, 1 sent, 2 failed, as the SMS screens show them).</summary>
    public enum MsgStatus
    {
        Enter = 0,
        Success = 1,
        Fail = 2,
        /// <summary>Taken from the queue and being sent.</summary>
        Enter2 = 3
    }

    /// <summary>t_s_templet.is_send: 1 sends the template's messages, 0 holds them.</summary>
    public enum SendStatus
    {
        Holdup = 0
    }

    /// <summary>t_s_templet.templet_code of the anomaly notices (RoomService queues 8 for YD-HF and 9 for YD-FJ).</summary>
    public enum TempletCode
    {
        PayAnomaly = 8,
        PayAndWorkAnomaly = 9
    }

    /// <summary>t_h_message.msg_state of housekeeping assistance messages.</summary>
    public enum HMsgType
    {
        UncompletedAssistance = 2,
        CompletedAssistance = 8
    }

    /// <summary>custom_type of unit accounts; the values are the client's CustomTypeEnum (4 = member).</summary>
    public enum CustomTypeEnum
    {
        CustomPerson = 4
    }
}

namespace MELREVIO.Server.Common
{
    /// <summary>The guest-control systems a hotel can set up (GuestSystem.TypeName).</summary>
    public enum GuestTypeSystemEnum
    {
        绿点客控,
        Jshd,
        WIFI
    }

    /// <summary>The in-room TV systems a hotel can set up (ItvSystem.TypeName).</summary>
    public enum ItvSystemTypeEnum
    {
        康时,
        品连
    }
}
