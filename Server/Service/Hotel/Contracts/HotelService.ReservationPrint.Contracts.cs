/*
 * Adds two WCF operations to IPrintDataService that return print models: a DestinePrintModelS for
 * an id, a hotel code and a type string, and a RightCircumstancesPrintModelS for an id, a hotel
 * code and an accounts id. Both lead with the id and hotelCode parameters that most other print
 * operations of this contract also take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Service.Hotel.Impl.BusinessDataProvider;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Contract.Service.Common;
using MELREVIO.Server.Business.Business.Hotel;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.SysAllocation;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using System.Runtime.ExceptionServices;
using MELREVIO.Server.Core.Utility;
using MELREVIO.Server.NewCommon;
using GuestControlModel = MELREVIO.Server.NewModel.Hotel.GuestControlModel;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        [OperationContract]
        MELREVIO.Server.NewModel.Hotel.PrintModel.DestinePrintModelS GetDestineDataSource(string id, string hotelCode,string type);

        /// <summary>
        /// Here the accounts id travels as a string, whereas GetRefundDataSource takes its account
        /// id as a long.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.NewModel.Hotel.PrintModel.RightCircumstancesPrintModelS GetRightCircumstancesDataSource(string id, string hotelCode, string accountsId);
    }
}
