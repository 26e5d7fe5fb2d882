// Stand-in for the server's client of the Alibaba credit-stay platform
// (MELREVIO.Server.Common.AliAPI, which sent the Top requests for one hotel). The platform cannot
// be reached from this machine, and a credit stay is a payment: every call answers with the
// platform error "not paid / not available", so no credit order is created, settled or changed.
using Top.Api;
using Top.Api.Request;
using Top.Api.Response;

namespace MELREVIO.Server.Common
{
    public class AliAPI
    {
        private const string ErrorCode = "isv.service-unavailable";
        private const string ErrorMessage = "credit stay not available: payment platform not reachable, nothing paid";

        /// <param name="qlyHotelCode">The hotel's code on the platform.</param>
        public AliAPI(string qlyHotelCode)
        {
        }

        public XhotelOrderAlipayfaceCreateResponse CreateOnlineOrder(XhotelOrderAlipayfaceCreateRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceCreateResponse());
        }

        public XhotelOrderAlipayfaceUpdateResponse UpdateOnlineOrder(XhotelOrderAlipayfaceUpdateRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceUpdateResponse());
        }

        public XhotelOrderAlipayfaceSettleResponse SettleOnlineOrder(XhotelOrderAlipayfaceSettleRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceSettleResponse());
        }

        public XhotelOrderAlipayfaceCancelsettleResponse CancelOnlineOrder(XhotelOrderAlipayfaceCancelsettleRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceCancelsettleResponse());
        }

        public XhotelOrderAlipayfaceCheckResponse CheckQualification(XhotelOrderAlipayfaceCheckRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceCheckResponse());
        }

        public XhotelOrderAlipayfaceExtendResponse ExtendOnlineOrder(XhotelOrderAlipayfaceExtendRequest request)
        {
            return Refused(new XhotelOrderAlipayfaceExtendResponse());
        }

        private static T Refused<T>(T response) where T : TopResponse
        {
            response.ErrCode = "15";
            response.ErrMsg = "Remote service error";
            response.SubErrCode = ErrorCode;
            response.SubErrMsg = ErrorMessage;
            return response;
        }
    }
}
