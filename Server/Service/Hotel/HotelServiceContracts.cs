using System.ServiceModel;

namespace MELREVIO.Server.Service.Hotel
{
    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHAccounts
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHCheckinAnalysisByGuestService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHCheckinAnalysisByRoomtypeService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHCheckinAnalysisbyStandandServive
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHEventMainService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHEventPointExchRoomLogService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHotelService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHBusinessService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHBusinessRemarkService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface INaviGationService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IPoliceService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISaveOutService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHUnitAccountService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IPrintDataService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IBankAccountService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IDeptService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IEmplService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUserService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUserHotelService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IPermissionService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRoleService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IRolePermService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUserRoleService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHLinkService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IUpdateLogService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISysConstantService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IThStandardService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHSettlementService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHShiftService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHModuleConstService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHXmlUpdownService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IGetServerTime
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISysHzService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHBillNoMaintenanceService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHBillRelatedService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHPrintHistoryService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHMessageService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHInvoiceRecordsService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHGuestcontrolService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHAccountBookService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHChangeOrderService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface ISysConfigService
    {
    }

    /// <summary>Operations of HotelService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IHPhoneService
    {
    }
}
