// Stand-in for the push channel's contract types that the room board uses to ask the floor staff to check a room:
// the room-service message (MsgPush.Contract.Model.RoomServiceModel) and its JSON form, written and read (MsgPush.Contract.PushMsgUtils).
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace MsgPush.Contract.Model
{
    public class RoomServiceModel
    {
        public string RoomCode { get; set; }

        public string RoomNo { get; set; }

        public string OrderNo { get; set; }

        public string ShowMsgTxt { get; set; }
    }
}

namespace MsgPush.Contract
{
    public static class PushMsgUtils
    {
        public static string JsonSerialize<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T JsonDeserialize<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
