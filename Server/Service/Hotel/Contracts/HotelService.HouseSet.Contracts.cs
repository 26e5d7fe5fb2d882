using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface ISysConstantService
    {
        /// <summary>客人入住/退房时是否提醒房务中心</summary>
        [OperationContract]
        bool HouseTx();

        /// <summary>查询系统常量</summary>
        [OperationContract]
        List<THSysConstant> SearchHSysConstants(THSysConstant hSysConstant);
    }
}
