// Stand-in for the ActiveMQ broker itself: named queues held in this process. A message waits on
// its queue until a started consumer with a listener takes it; a message that is delivered but
// never acknowledged returns to the queue when its consumer closes (redelivery).
using System.Collections.Concurrent;
using System.Collections.Generic;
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

        public BrokerQueue(string name)
        {
            Name = name;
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
