using System.Collections.Generic;
using Newtonsoft.Json;

namespace MELREVIO.Server.Common
{
    /// <summary>JSON helpers for messages received from channels.</summary>
    public static class JesonHandle
    {
        public static List<T> JSONStringToList<T>(string json)
        {
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
