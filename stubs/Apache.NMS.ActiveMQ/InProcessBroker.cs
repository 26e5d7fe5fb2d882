// Stand-in for the ActiveMQ broker itself: named queues held in this process. A message waits on
// its queue until a started consumer with a listener takes it; a message that is delivered but
// never acknowledged returns to the queue when its consumer closes (redelivery).
// The way in from outside the process: a file put into the folder broker/<queue name>/ under the
// program's folder is taken off the disk and sent on that queue as a text message. Its leading
// "name=value" lines up to the first empty line are the message's properties (e.g. transCode=700001),
// the rest is its text; a file without an empty line is all text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Apache.NMS.ActiveMQ.Commands;

namespace Apache.NMS.ActiveMQ
{
    internal static class InProcessBroker
    {
        private static readonly ConcurrentDictionary<string, BrokerQueue> queues =
            new ConcurrentDictionary<string, BrokerQueue>();

        public static BrokerQueue Queue(string name)
        {
            return queues.GetOrAdd(name, n => new BrokerQueue(n));
        }
    }

    internal class BrokerQueue
    {
        private readonly LinkedList<ActiveMQMessage> pending = new LinkedList<ActiveMQMessage>();
        private readonly List<MessageConsumer> consumers = new List<MessageConsumer>();
        private readonly Dictionary<ActiveMQMessage, MessageConsumer> inFlight =
            new Dictionary<ActiveMQMessage, MessageConsumer>();
        private readonly object sync = new object();
        private bool pumping;
        private int next;
        private readonly Timer intake;
        private int taking;

        public BrokerQueue(string name)
        {
            Name = name;
            intake = new Timer(_ => TakeFiles(), null, 1000, 1000);
        }

        /// <summary>The folder whose files come onto this queue from outside the process.</summary>
        public string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "broker", Name); }
        }

        /// <summary>Sends each file of <see cref="Folder"/> (in name order) and deletes it.</summary>
        private void TakeFiles()
        {
            if (Interlocked.Exchange(ref taking, 1) == 1)
            {
                return;
            }
            try
            {
                if (!Directory.Exists(Folder))
                {
                    return;
                }
                string[] files = Directory.GetFiles(Folder);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string text;
                    try
                    {
                        text = File.ReadAllText(file, Encoding.UTF8);
                        File.Delete(file);
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                        // still being written or not readable: left for a later round
                        continue;
                    }
                    Enqueue(FileMessage(text));
                }
            }
            finally
            {
                Interlocked.Exchange(ref taking, 0);
            }
        }

        private static ActiveMQStreamMessage FileMessage(string text)
        {
            var message = new ActiveMQStreamMessage();
            var properties = new List<string>();
            string body = text;
            using (var reader = new StringReader(text))
            {
                string line;
                while ((line = reader.ReadLine()) != null && line.Length > 0)
                {
                    properties.Add(line);
                }
                if (line != null)
                {
                    body = reader.ReadToEnd();
                    foreach (string property in properties)
                    {
                        int equals = property.IndexOf('=');
                        if (equals > 0)
                        {
                            message.Properties[property.Substring(0, equals).Trim()] = property.Substring(equals + 1).Trim();
                        }
                    }
                }
            }
            message.WriteString(body);
            return message;
        }

        public string Name { get; private set; }

        public void Enqueue(ActiveMQMessage message)
        {
            lock (sync)
            {
                message.Queue = this;
                pending.AddLast(message);
            }
            Pump();
        }

        public void Attach(MessageConsumer consumer)
        {
            lock (sync)
            {
                if (!consumers.Contains(consumer))
                {
                    consumers.Add(consumer);
                }
            }
            Pump();
        }

        /// <summary>Removes the consumer and puts its unacknowledged messages back at the head of the queue.</summary>
        public void Detach(MessageConsumer consumer)
        {
            lock (sync)
            {
                consumers.Remove(consumer);
                var returned = new List<ActiveMQMessage>();
                foreach (var entry in inFlight)
                {
                    if (entry.Value == consumer)
                    {
                        returned.Add(entry.Key);
                    }
                }
                for (int i = returned.Count - 1; i >= 0; i--)
                {
                    inFlight.Remove(returned[i]);
                    var again = returned[i].CopyForSend();
                    again.Redelivered = true;
                    again.Queue = this;
                    pending.AddFirst(again);
                }
            }
            Pump();
        }

        public void Acknowledge(ActiveMQMessage message)
        {
            lock (sync)
            {
                inFlight.Remove(message);
            }
        }

        /// <summary>Starts delivering waiting messages on a pool thread unless a delivery run is already going.</summary>
        public void Pump()
        {
            lock (sync)
            {
                if (pumping || pending.Count == 0)
                {
                    return;
                }
                pumping = true;
            }
            ThreadPool.QueueUserWorkItem(_ => Deliver());
        }

        private void Deliver()
        {
            while (true)
            {
                ActiveMQMessage message;
                MessageConsumer consumer;
                lock (sync)
                {
                    consumer = NextConsumer();
                    if (consumer == null || pending.Count == 0)
                    {
                        pumping = false;
                        return;
                    }
                    message = pending.First.Value;
                    pending.RemoveFirst();
                    if (consumer.Session.AcknowledgementMode == AcknowledgementMode.AutoAcknowledge
                        || consumer.Session.AcknowledgementMode == AcknowledgementMode.DupsOkAcknowledge)
                    {
                        message.Queue = null;
                    }
                    else
                    {
                        inFlight[message] = consumer;
                    }
                }
                try
                {
                    consumer.Deliver(message);
                }
                catch
                {
                    // A listener's failure leaves the message unacknowledged, as with a real broker.
                }
            }
        }

        private MessageConsumer NextConsumer()
        {
            for (int i = 0; i < consumers.Count; i++)
            {
                var candidate = consumers[(next + i) % consumers.Count];
                if (candidate.CanReceive)
                {
                    next = (next + i + 1) % consumers.Count;
                    return candidate;
                }
            }
            return null;
        }
    }
}
