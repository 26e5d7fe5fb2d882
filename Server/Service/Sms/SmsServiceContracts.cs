using System.ServiceModel;

namespace MELREVIO.Server.Service.Sms
{
    /// <summary>Operations of SmsService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISFieldService
    {
    }

    /// <summary>Operations of SmsService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISQueueService
    {
    }

    /// <summary>Operations of SmsService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRegisterInfoService
    {
    }

    /// <summary>Operations of SmsService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISTempletService
    {
    }

    /// <summary>Operations of SmsService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISTempletContentService
    {
    }
}
