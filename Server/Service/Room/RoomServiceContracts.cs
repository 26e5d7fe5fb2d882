using System.ServiceModel;

namespace MELREVIO.Server.Service.Room
{
    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRoomService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRBuildingService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRoomTypeService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRoomHourService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRoomHourPriceService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRSpecialRoomService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRSpecialRoomPriceService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRoomStateLogService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRAnomalyService
    {
    }

    /// <summary>Operations of RoomService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRRepairPlanService
    {
    }
}
