/*
 * Adds member point support to IHotelService: reading the point rule for a member account, and
 * recomputing points for an order's accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Core.Business.Revenues;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Core.Enum.User;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Report;
using log4net;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Terminal;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Enums;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Costomer.ClassPV2;
using MELREVIO.Server.Openness;
using MELREVIO.Server.Client.Common;
using MELREVIO.Server.Client.PmsClient;
using MELREVIO.Server.Core.Common.Threads;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.Utility;
using MELREVIO.Business.DCyDBInvoker.DataAccess.MySQL;
using MELREVIO.Server.Models.Invoke;
using MELREVIO.Server.Models.Acms;
using MELREVIO.Server.NewModel.RightModels;
using MELREVIO.Server.NewCommon.Utils;
using MELREVIO.Server.NewModel.BaseModels;
using MELREVIO.Server.TcpClient.SynchronizeTCPMsg;
using MELREVIO.Server.Client.JMIotClient;
using System.Reflection.Emit;
using MELREVIO.Server.Service.Common.Systems;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Looks up a TMAccrule by member account number alone.
        /// </summary>
        [OperationContract]
        TMAccrule GetMemberPointRule(String memberAccNo);

        /// <summary>
        /// A void, request-reply operation: the caller waits for completion and gets no result. It
        /// takes both orderNo and oldOrderNo plus a type string, whose meaning is set by the
        /// implementation.
        /// </summary>
        [OperationContract]
        void ComputeMemberPointNewMethod(String orderNo, List<THAccounts> accountsList, string hotelcode, string oldOrderNo, string type, TUOrderRela tuOrderRela);
    }
}
