// Stand-in for the Apache.NMS messaging API (Apache.NMS.dll): the interfaces that the server's
// message listener (Jms/NMS.cs) uses, plus the producer side that feeds the same queues.
using System;

namespace Apache.NMS
{
    /// <summary>How a session's consumers acknowledge the messages they receive.</summary>
    public enum AcknowledgementMode
    {
        AutoAcknowledge,
        DupsOkAcknowledge,
        ClientAcknowledge,
        Transactional,
        IndividualAcknowledge
    }

    /// <summary>Called for each message delivered to a consumer.</summary>
    public delegate void MessageListener(IMessage message);

    public interface IConnectionFactory
    {
        IConnection CreateConnection(string userName, string password);
    }

    public interface IConnection : IDisposable
    {
        bool IsStarted { get; }
        void Start();
        void Close();
        ISession CreateSession(AcknowledgementMode acknowledgementMode);
    }

    public interface ISession : IDisposable
    {
        IMessageConsumer CreateConsumer(IDestination destination);
        IMessageProducer CreateProducer(IDestination destination);
        IStreamMessage CreateStreamMessage();
        void Close();
    }

    public interface IDestination
    {
    }

    public interface IQueue : IDestination
    {
        string QueueName { get; }
    }

    public interface IMessageConsumer : IDisposable
    {
        event MessageListener Listener;
        void Close();
    }

    public interface IMessageProducer : IDisposable
    {
        void Send(IMessage message);
    }

    public interface IPrimitiveMap
    {
        object this[string key] { get; set; }
    }

    public interface IMessage
    {
        IPrimitiveMap Properties { get; }
        void Acknowledge();
    }

    public interface IStreamMessage : IMessage
    {
        string ReadString();
        void WriteString(string value);
    }
}
