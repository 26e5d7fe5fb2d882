using System.ServiceModel;

namespace MELREVIO.Server.Service.Sms
{
    /// <summary>Operations of CreateSmsQueue; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ICreateQueueServcie
    {
    }
}
