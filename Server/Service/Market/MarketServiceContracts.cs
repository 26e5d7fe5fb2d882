using System.ServiceModel;

namespace MELREVIO.Server.Service.Market
{
    /// <summary>Operations of MarketService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMAccruleService
    {
    }

    /// <summary>Operations of MarketService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IMPromotionruleService
    {
    }
}
