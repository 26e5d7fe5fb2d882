/*
 * Declares the breakfast-voucher operations of the partial IBreakFastService contract: sending,
 * recovering and abandoning vouchers for orders, plus a daily report query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.Service.Common;
using System.Web.Script.Serialization;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Common;
using log4net;
using System.Collections;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Common;
using System.ServiceModel;

namespace MELREVIO.Server.Service.User
{
    public partial interface IBreakFastService
    {
        /// <summary>
        /// The defaults for tubreakfast and IsAutoAddRoomPrice are C# compile-time values, so they
        /// help only callers compiled against this interface.
        /// </summary>
        [OperationContract]
        string SendBreakFast(TUOrder tuorder,bool ischange,string oldroomno,string userId,TUBreakfastVoucher tubreakfast = null, bool IsAutoAddRoomPrice = false);

        [OperationContract]
        string RecoveryBreakFast(TUOrder tuorder);

        /// <summary>
        /// Works from an order number string rather than a TUOrder, together with room numbers, a
        /// hotel code and a new price.
        /// </summary>
        [OperationContract]
        string AbandonedBreakFast(string orderno, string oldroomno, string remark,string hotelcode,string newRoomNo, decimal _NewPrice);

        [OperationContract]
        IList<BreakFastDayReport> SelectBreakFastDayReport(ReportInPutPar rip);
    }
}
