using System.Collections;
using System.Linq;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>Order look-ups shared by the account and report screens.</summary>
    public class OrderHelper : BaseService
    {
        /// <summary>
        /// The order's row by its order number: the stay in house when there is one, else the archived stay
        /// (history order); empty when neither exists.
        /// </summary>
        public Hashtable GetOrderInfoByOrderNo(string orderNo)
        {
            Hashtable current = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(new TUOrder { OrderNo = orderNo }, null).FirstOrDefault();
            if (current != null)
            {
                return current;
            }
            Hashtable history = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.QueryUHistoryOrder(new TUHistoryOrder { CheckInno = orderNo }).FirstOrDefault();
            return history ?? new Hashtable();
        }
    }
}
