// Stand-in for Apache.NMS.ActiveMQ's ConnectionFactory (Apache.NMS.ActiveMQ.dll). Instead of
// reaching an ActiveMQ broker, every connection talks to the one broker inside this process
// (InProcessBroker), so a producer and the server's listener share the same queues.

namespace Apache.NMS.ActiveMQ
{
    public class ConnectionFactory : IConnectionFactory
    {
        /// <summary>The broker address is not dialled: every connection goes to the in-process broker.</summary>
        public ConnectionFactory(string brokerUri)
        {
        }

        public IConnection CreateConnection(string userName, string password)
        {
            return new Connection();
        }
    }
}
