using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELREVIO.Server.Common
{
    /// <summary>Reads the JSON bodies of pushed messages (t_h_message.msg_body).</summary>
    public static class PushMsgUtils
    {
        public static T JsonDeserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>JSON helpers for messages received from channels.</summary>
    public static class JesonHandle
    {
        public static List<T> JSONStringToList<T>(string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
