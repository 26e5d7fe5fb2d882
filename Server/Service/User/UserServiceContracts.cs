using System.ServiceModel;

namespace MELREVIO.Server.Service.User
{
    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IBreakFastService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUnitMediService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUReserveService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUReserveRoomService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUOrderService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUUserService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IURoomPriceService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUPayMethodService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUTeamService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUProjectRelaService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUTogtherService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUProtocolPriceService
    {
    }

    /// <summary>Operations of UserService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUParkingManagementService
    {
    }
}
