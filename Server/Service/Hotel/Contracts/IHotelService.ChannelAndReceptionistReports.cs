/*
 * Declares report operations on IHotelService. Three take a THAccounts as the filter and four take
 * a ReportInPutPar. Results are either Hashtable rows, which clients read by column key because
 * typing is lost on the wire, or CommChildReport lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        List<Hashtable> SelectCheckinAnalysisByChannel(THAccounts hAccounts);

        [OperationContract]
        List<CommChildReport> SelectChannelDetail(THAccounts hAccounts);

        [OperationContract]
        List<CommChildReport> SelectTodayYLChildOrder(THAccounts hAccounts);

        [OperationContract]
        List<Hashtable> SelectMediFeatDetailReport(ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Hashtable> SelectMediFeatSummaryReport(ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Hashtable> SelectReceptionistTotal(ReportInPutPar reportInPutPar);

        [OperationContract]
        List<Hashtable> SelectReceptionistRoomAndTeam(ReportInPutPar reportInPutPar);
    }
}
