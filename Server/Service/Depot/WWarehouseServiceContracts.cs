using System.ServiceModel;

namespace MELREVIO.Server.Service.Depot
{
    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWWarehouseService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWGoodsService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWGoodsStoreService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWGoodsUnitService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWLossOverflowDetailService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWLossOverflowService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWSaleService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWStoreAllotService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWSupplierService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWUnitAccountService
    {
    }

    /// <summary>Operations of WWarehouseService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IWSupplierScheduleService
    {
    }
}
