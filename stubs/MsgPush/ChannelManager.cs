// Stand-in for the push server's channel manager (MELREVIO.Server.Service.MsgPush.ChannelManager),
// which forwards notifications to the connected clients. Here the push hub runs in this process:
// each message is kept in an outbox (the newest MaxKept), from which a reader takes them.
using System;
using System.Collections.Generic;
using MsgPush.Contract.Enums;

namespace MELREVIO.Server.Service.MsgPush
{
    public class ChannelManager
    {
        private const int MaxKept = 1000;
        private static readonly ChannelManager instance = new ChannelManager();
        private readonly List<PushedMessage> outbox = new List<PushedMessage>();

        private ChannelManager()
        {
        }

        public static ChannelManager Instance
        {
            get { return instance; }
        }

        /// <summary>Notifies the given client modules of a hotel.</summary>
        public void PushNotificationMsg(string content, MsgType msgType, List<Module> modules, string sender, string hotelCode, string action)
        {
            Add(new PushedMessage
            {
                Content = content,
                MsgType = msgType,
                Modules = modules == null ? new List<Module>() : new List<Module>(modules),
                Sender = sender,
                HotelCode = hotelCode,
                Action = action
            });
        }

        /// <summary>Sends a business message about one target (e.g. a room code) to the hotel's clients.</summary>
        public void PushBusinessMsg(string sender, MsgType msgType, string target, string content, string hotelCode)
        {
            Add(new PushedMessage
            {
                Sender = sender,
                MsgType = msgType,
                Target = target,
                Content = content,
                HotelCode = hotelCode
            });
        }

        /// <summary>Sends a business message to the given client sessions (keyed by session id).</summary>
        public void PushBusinessMsg(Dictionary<string, object> sessions, string userId, MsgType msgType, string content, string title, string hotelCode)
        {
            Add(new PushedMessage
            {
                SessionIds = sessions == null ? new List<string>() : new List<string>(sessions.Keys),
                Sender = userId,
                MsgType = msgType,
                Content = content,
                Title = title,
                HotelCode = hotelCode
            });
        }

        /// <summary>Takes and removes every message waiting for the given hotel.</summary>
        public List<PushedMessage> TakeMessages(string hotelCode)
        {
            lock (outbox)
            {
                var taken = outbox.FindAll(m => m.HotelCode == hotelCode);
                outbox.RemoveAll(m => m.HotelCode == hotelCode);
                return taken;
            }
        }

        private void Add(PushedMessage message)
        {
            message.Time = DateTime.Now;
            lock (outbox)
            {
                outbox.Add(message);
                if (outbox.Count > MaxKept)
                {
                    outbox.RemoveRange(0, outbox.Count - MaxKept);
                }
            }
        }
    }

    /// <summary>One message handed to the push channel.</summary>
    public class PushedMessage
    {
        public DateTime Time { get; set; }
        public MsgType MsgType { get; set; }
        public List<Module> Modules { get; set; }
        public List<string> SessionIds { get; set; }
        public string Sender { get; set; }
        public string Target { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string HotelCode { get; set; }
        public string Action { get; set; }
    }
}
