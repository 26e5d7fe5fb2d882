/*
 * Adds to IPrintDataService two WCF operations, one returning a DepositPrintModelS for an order
 * number, a hotel code and an ismake flag, and one returning a RoomChangePrintModelS built from
 * old room number, type, price and a reason, all passed as strings.
 */
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        [OperationContract]
        DepositPrintModelS GetDepositPrintDataSource(string orderno, string hotelcode, bool ismake);

        [OperationContract]
        RoomChangePrintModelS GetRoomChangePrintDataSource(string oldroomno, string oldroomtype, string oldroomprice, string reson, string orderno, string hotelcode);
    }
}
