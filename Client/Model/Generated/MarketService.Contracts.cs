// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.MarketService
{
    [ServiceContract(Name = "IMPromotionruleService", Namespace = "http://tempuri.org/")]
    public interface IMPromotionruleService
    {
        [OperationContract]
        string DeleteMPromotionrule(Model.HotelService.TMPromotionrule mPromotionrule);

        [OperationContract]
        List<Model.HotelService.TMPromotionrule> SearchMPromotionrule(Model.HotelService.TMPromotionrule mPromotionrule);

        [OperationContract]
        string UpdateorAddMPromotionrule(Model.HotelService.TMPromotionrule obj);

    }
}
