/*
 * Adds four IHotelService operations built around TUOrder, AccStatData and
 * THAccountAndAccStatData: a group lookup, a single-order lookup, building a TUHistoryOrder and
 * saving a check-in log. The signatures let a caller pass an AccStatData it already holds into
 * GetTUHistoryOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Quartz;
using Quartz.Impl;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.FaceAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.DataAccess.DataAccessObject;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Task;
using MELREVIO.Server.Service.Mq;
using MELREVIO.Server.Service.ICCard;
using MELREVIO.Server.Service.ICCard.Impl;
using MELREVIO.IF.Common;
using MELREVIO.Server.Service.ICCard.Model;
using MELREVIO.IF.Service;
using log4net;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common.Pay;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.MsgPush.Impl;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Common;
using MELREVIO.Server.Service.EAS;
using MELREVIO.Server.Service.EAS.Impl;
using MELREVIO.Server.Service.EAS.Model;
using MELREVIO.Server.Service.MsgPush.Model;
using MELREVIO.Server.Service.XmlUpDown;
using MELREVIO.Server.Service.LQ;
using MELREVIO.Server.Service.LQ.Impl;
using MELREVIO.Server.Service.LQ.Model;
using Top.Api;
using Top.Api.Request;
using MELREVIO.Server.Service.YLZF;
using MELREVIO.Server.Service.YLZF.Impl;
using MELREVIO.Server.Service.YinLian.PayService.Model;
using MELREVIO.Server.Service.YinLian.OTAService.Model;
using System.Net.Sockets;
using System.Dynamic;
using Top.Api.Util;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// The order numbers arrive packed into one string, orderNoListStr, rather than as a list.
        /// The result comes back as a List of THAccountAndAccStatData.
        /// </summary>
        [OperationContract]
        List<THAccountAndAccStatData> GetGroupTHAccountAndAccStat(string orderNoListStr, string relaCode, string groupMark, string hotelCode);

        /// <summary>
        /// cancelAuto is a string, not a bool, so the flag travels as text and the contract does
        /// not restrict its value.
        /// </summary>
        [OperationContract]
        THAccountAndAccStatData GetSingleAccStatData(TUOrder order, string hotelCode, string cancelAuto);

        /// <summary>
        /// Returns a TUHistoryOrder built from the order, an AccStatData and classNo. There is no
        /// status value, so a failure reaches the caller only as a fault.
        /// </summary>
        [OperationContract]
        TUHistoryOrder GetTUHistoryOrder(TUOrder originiOrder, AccStatData accStatData,string classNo);

        /// <summary>
        /// This is void and not one-way, so the caller blocks until the log is saved or a fault
        /// comes back.
        /// </summary>
        [OperationContract]
        void SaveTUCheckInLog(TUOrder order,string hotelCode);
    }
}
