// Stand-in for Apache.NMS.ActiveMQ.Commands.ActiveMQQueue (Apache.NMS.ActiveMQ.dll): a queue named
// on the in-process broker.
namespace Apache.NMS.ActiveMQ.Commands
{
    public class ActiveMQQueue : IQueue
    {
        public ActiveMQQueue(string name)
        {
            QueueName = name;
        }

        public string QueueName { get; private set; }
    }
}
