/*
 * Adds three operations to IHotelService and one to IHAccounts. The IHotelService operations take
 * order, room and member models. The two room operations return nothing, while ThirdMemberSk and
 * SaveRefundHAccounts_F return strings.
 */
using MELREVIO.Server.Service.Wx;
using MELREVIO.Server.Service.Hotel.Struct;
using System;
using System.Collections;
using MsgPush.Contract;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Timer.jobs;
using MELREVIO.Server.Common.Timer;
using MELREVIO.Server.Models.DataSet;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Guest;
using MELREVIO.Server.DataAccess.MemberCenter;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Log;
using MELREVIO.Server.Service.UpdateFile;
using System.ServiceModel.Web;
using MELREVIO.Server.Common.WebServiceUtil.HttpPost;
using MELREVIO.Server.NewModel.ThirdMember;
using System.ServiceModel;
using log4net;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Common.MsgSocket;
using MELREVIO.Server.Common.LogAgent;
using MELREVIO.Server.Service.QueueListener;
using MELREVIO.Server.NewModel.SyncLogs;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string ThirdMemberSk(THAccounts hAccounts, TUMember uMember);

        /// <summary>
        /// This is void and not marked one-way, so the caller waits until the operation finishes,
        /// and a failure comes back as a fault rather than as a return value.
        /// </summary>
        [OperationContract]
        void OperaRegisterRoom(TUOrder order, string hotelname, TRRoom room);

        /// <summary>
        /// Uses the same parameter order as OperaRegisterRoom, but the second string is named
        /// hotelcode instead of hotelname.
        /// </summary>
        [OperationContract]
        void OperaLockMobileRoom(TUOrder order, string hotelcode, TRRoom room);
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// Takes only a THAccounts and reports its outcome as a string.
        /// </summary>
        [OperationContract]
        string SaveRefundHAccounts_F(THAccounts hAccounts);
    }
}
