// Stand-in for Apache.NMS.ActiveMQ.Commands' message classes (Apache.NMS.ActiveMQ.dll): a message
// with properties and a stream body of strings, as the in-process broker carries it.
using System;
using System.Collections.Generic;

namespace Apache.NMS.ActiveMQ.Commands
{
    internal class ActiveMQMessage : IMessage
    {
        private readonly PrimitiveMap properties = new PrimitiveMap();

        public IPrimitiveMap Properties
        {
            get { return properties; }
        }

        internal bool Redelivered { get; set; }

        internal BrokerQueue Queue { get; set; }

        public void Acknowledge()
        {
            var queue = Queue;
            // A message without a queue is quietly skipped in this stub, unlike
            // Apache.NMS.ActiveMQ, which throws NMSException when no acknowledger is associated.
            if (queue != null)
            {
                queue.Acknowledge(this);
            }
        }

        internal virtual ActiveMQMessage CopyForSend()
        {
            var copy = new ActiveMQMessage();
            properties.CopyTo(copy.properties);
            return copy;
        }

        protected void CopyPropertiesTo(ActiveMQMessage other)
        {
            properties.CopyTo(other.properties);
        }
    }

    internal class ActiveMQStreamMessage : ActiveMQMessage, IStreamMessage
    {
        private readonly List<string> items = new List<string>();
        private int position;

        public string ReadString()
        {
            // Reading past the end throws InvalidOperationException in this stub, whereas
            // Apache.NMS.ActiveMQ throws MessageEOFException.
            if (position >= items.Count)
            {
                throw new InvalidOperationException("The end of the message stream was reached.");
            }
            return items[position++];
        }

        public void WriteString(string value)
        {
            items.Add(value);
        }

        internal override ActiveMQMessage CopyForSend()
        {
            var copy = new ActiveMQStreamMessage();
            CopyPropertiesTo(copy);
            copy.items.AddRange(items);
            return copy;
        }
    }

    internal class PrimitiveMap : IPrimitiveMap
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                object value;
                return values.TryGetValue(key, out value) ? value : null;
            }
            set { values[key] = value; }
        }

        internal void CopyTo(PrimitiveMap other)
        {
            foreach (var entry in values)
            {
                other.values[entry.Key] = entry.Value;
            }
        }
    }
}
