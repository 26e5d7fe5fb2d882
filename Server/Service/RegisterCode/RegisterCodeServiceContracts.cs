using System.ServiceModel;

namespace MELREVIO.Server.Service.RegisterCode
{
    /// <summary>Operations of RegisterCodeService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRegisterCodeService
    {
    }
}
