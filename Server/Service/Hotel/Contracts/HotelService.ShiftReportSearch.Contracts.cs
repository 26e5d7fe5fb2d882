/*
 * Adds to IHShiftService one WCF operation that takes a THAccounts and returns a single THShift,
 * the only typed result among the shift-report operations, since SaveHShiftReport and
 * SaveAgainShiftReports both return strings.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Enum;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelBooking;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using MELREVIO.Server.Service.Remoting;
using System.Linq;
using System.Collections;
using System.Transactions;
using MELREVIO.Server.Service.Remoting.Server;
using MELREVIO.Server.NewModel.HUserHotel;
using IPage = MELREVIO.Server.Models.Hotel.IPage;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHShiftService
    {
        [OperationContract]
        THShift SearchHShiftReport(THAccounts hAccount);
    }
}
