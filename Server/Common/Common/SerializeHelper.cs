using Newtonsoft.Json;

namespace MELREVIO.Server.Common
{
    /// <summary>JSON conversion for partner-API parameters and results.</summary>
    public static class SerializeHelper
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>A model from a hashtable of its property names and values.</summary>
        public static T Deserialize<T>(System.Collections.Hashtable table)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(table));
        }

        /// <summary>An error result: {"IsError":true,"Message":…}.</summary>
        public static string FormatExceptionJson(string message)
        {
            return JsonConvert.SerializeObject(new { IsError = true, Message = message });
        }
    }
}
