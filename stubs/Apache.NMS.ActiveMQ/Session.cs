// Stand-in for Apache.NMS.ActiveMQ's Session, MessageConsumer and MessageProducer
// (Apache.NMS.ActiveMQ.dll) on the in-process broker.
using System;
using System.Collections.Generic;
using Apache.NMS.ActiveMQ.Commands;

namespace Apache.NMS.ActiveMQ
{
    internal class Session : ISession
    {
        private readonly List<MessageConsumer> consumers = new List<MessageConsumer>();
        private readonly object sync = new object();

        internal Session(Connection connection, AcknowledgementMode acknowledgementMode)
        {
            Connection = connection;
            AcknowledgementMode = acknowledgementMode;
        }

        internal Connection Connection { get; private set; }

        internal AcknowledgementMode AcknowledgementMode { get; private set; }

        public IMessageConsumer CreateConsumer(IDestination destination)
        {
            var consumer = new MessageConsumer(this, InProcessBroker.Queue(QueueName(destination)));
            lock (sync)
            {
                consumers.Add(consumer);
            }
            return consumer;
        }

        public IMessageProducer CreateProducer(IDestination destination)
        {
            return new MessageProducer(InProcessBroker.Queue(QueueName(destination)));
        }

        public IStreamMessage CreateStreamMessage()
        {
            return new ActiveMQStreamMessage();
        }

        public void Close()
        {
            List<MessageConsumer> open;
            lock (sync)
            {
                open = new List<MessageConsumer>(consumers);
                consumers.Clear();
            }
            foreach (var consumer in open)
            {
                consumer.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal void Wake()
        {
            List<MessageConsumer> open;
            lock (sync)
            {
                open = new List<MessageConsumer>(consumers);
            }
            foreach (var consumer in open)
            {
                consumer.Queue.Pump();
            }
        }

        private static string QueueName(IDestination destination)
        {
            // Only queues are accepted in this stub, while Apache.NMS.ActiveMQ also creates
            // consumers and producers for topics.
            var queue = destination as IQueue;
            if (queue == null)
            {
                throw new NotSupportedException("Only queues are supported.");
            }
            return queue.QueueName;
        }
    }

    internal class MessageConsumer : IMessageConsumer
    {
        private MessageListener listener;

        internal MessageConsumer(Session session, BrokerQueue queue)
        {
            Session = session;
            Queue = queue;
        }

        internal Session Session { get; private set; }

        internal BrokerQueue Queue { get; private set; }

        internal bool IsClosed { get; private set; }

        internal bool CanReceive
        {
            get { return !IsClosed && listener != null && Session.Connection.IsStarted; }
        }

        public event MessageListener Listener
        {
            add
            {
                listener += value;
                Queue.Attach(this);
            }
            remove
            {
                listener -= value;
            }
        }

        internal void Deliver(ActiveMQMessage message)
        {
            var handler = listener;
            if (handler != null)
            {
                handler(message);
            }
        }

        public void Close()
        {
            if (IsClosed)
            {
                return;
            }
            IsClosed = true;
            Queue.Detach(this);
        }

        public void Dispose()
        {
            Close();
        }
    }

    internal class MessageProducer : IMessageProducer
    {
        private readonly BrokerQueue queue;

        internal MessageProducer(BrokerQueue queue)
        {
            this.queue = queue;
        }

        public void Send(IMessage message)
        {
            var sent = message as ActiveMQMessage;
            // Messages of other providers are refused in this stub, whereas Apache.NMS.ActiveMQ
            // converts them to its own message types before sending.
            if (sent == null)
            {
                throw new ArgumentException("The message was not created by a session of this broker.", "message");
            }
            queue.Enqueue(sent.CopyForSend());
        }

        public void Dispose()
        {
        }
    }
}
