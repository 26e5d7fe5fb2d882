/*
 * Adds four print-data operations to IPrintDataService: three return print models for an id and a
 * hotel code, and one returns a Balance of Hashtable rows for an id and a list of order numbers.
 * As a partial interface, these members merge with the other IPrintDataService parts into one WCF
 * contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Common.Enums;
using MELREVIO.Server.Common.LogAction;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models;
using Quartz.Impl;
using Quartz;
using System.Data;
using BusinessDataAccessFacade;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        /// <summary>
        /// Has the most inputs of the group, a type string, an int, an account id as long and an
        /// ismake flag, all sent in one request message.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.NewModel.Hotel.PrintModel.RefundPrintModelS GetRefundDataSource(string id, string hotelCode,string type,int i, long accountid,bool ismake);

        [OperationContract]
        MELREVIO.Server.NewModel.Hotel.PrintModel.PrePaymentPrintModelS GetPrePaymentDataSource(string id, string hotelCode, string type);

        [OperationContract]
        Balance<Hashtable> GetBillDetailsDataSourceBySelect(string id, List<string> orderNoList);

        [OperationContract]
        MELREVIO.Server.NewModel.Hotel.PrintModel.ParkingTicketPrintModelS GetParkingTicketDataSource(string id, string hotelCode,string orderNo,int isPrint);
    }
}
