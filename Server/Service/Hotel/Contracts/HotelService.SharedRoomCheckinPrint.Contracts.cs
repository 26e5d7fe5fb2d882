/*
 * Adds to IPrintDataService one WCF operation that returns a CheckInPrintModelS for an id and a
 * hotel code, joining the other print-model operations of that partial contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Xml.Serialization;
using MELREVIO.Server.Business.Municipal.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Communication;
using MELREVIO.Server.Core.Communication.Impl;
using MELREVIO.Server.Core.Data;
using MELREVIO.Server.Core.IO;
using MELREVIO.Server.Core.MessagePush;
using MELREVIO.Server.Core.Service;
using MELREVIO.Server.CustomException;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.Utils;
using MELREVIO.Service.Hotel.Impl;
using Quartz;
using Quartz.Impl;
using System.Data;
using HotelQuadeNia;
using Dt.Base;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IPrintDataService
    {
        /// <summary>
        /// Ends with the same ismake bool that GetDepositPrintDataSource and GetRefundDataSource
        /// take, so all three expect the caller to pass that flag.
        /// </summary>
        [OperationContract]
        CheckInPrintModelS GetCheckinTogetherRoomPrintDataSource(string id, string hotelcode, bool ismake);
    }
}
