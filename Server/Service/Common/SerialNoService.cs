/*
 * Exposes serial-number lookup, bill-number lookup and serial updates as a WCF service, and each
 * call passes straight through to the business-layer SerialNoBusiness with no checks of its own.
 */
using System;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service;
using System.ServiceModel;
using MELREVIO.Server.Service.Common.Intercept;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// ConcurrencyMode.Single lets only one call at a time into a service instance, and faults
    /// carry no exception details back to callers.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
    public class SerialNoService : BaseService, ISerialNoService
    {
        public string GetSerialNo(string code)
        {
            return BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(code);
        }

        public string GetBillNo(string code)
        {
            // The bill-number lookup takes a THSerial as its query, so only SerialCode is filled
            // in before it is passed on.
            THSerial thSerial = new THSerial();
            thSerial.SerialCode = code;//设定查询条件;
            return BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetBillNo(thSerial);
        }

        public bool UpdateSerial(THSerial thserial)
        {
            return BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.UpdateSerial(thserial);
        }
    }
}
