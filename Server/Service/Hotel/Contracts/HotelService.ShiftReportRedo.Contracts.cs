/*
 * Adds to IHShiftService a WCF operation taking a THAccounts, start and end DateTime values, a
 * short and a string named nextno, and returning a string.
 */
using System;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHShiftService
    {
        [OperationContract]
        string SaveAgainShiftReports(THAccounts hAccount, DateTime starttime, DateTime endtime, short wherther, string nextno);
    }
}
