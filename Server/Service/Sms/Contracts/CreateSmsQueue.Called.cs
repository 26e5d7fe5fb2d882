/*
 * Declares the queue-creation operations of the WCF contract ICreateQueueServcie. Each takes model
 * objects and returns nothing. None is marked one-way, so a caller still waits for the reply and
 * sees server exceptions as faults. The interface is partial, so these members merge with those in
 * CreateSmsQueue.Contracts.cs into a single contract.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common;
using BusinessDataAccessFacade;
using MELREVIO.Server.Core.Dao;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;
using System.Reflection;
using Quartz;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.WebService;
using System.Xml;
using System.Text.RegularExpressions;
using log4net;
using System.ServiceModel;
using MELREVIO.Server.Service.Sms.Impl;

namespace MELREVIO.Server.Service.Sms
{
    public partial interface ICreateQueueServcie
    {
        [OperationContract]
        void CreateAddMemberQueue(TUMember uMember, TUGuest uGuest);

        [OperationContract]
        void CreateMemberRecQueue(TUMember uMember, TUGuest uGuest, decimal recharge, decimal gift);

        /// <summary>
        /// This variant needs its own name because WCF rejects two operations with the same name in
        /// one contract unless Name is set.
        /// </summary>
        [OperationContract]
        void CreateMemberRecQueue_Third(TUMember uMember, TUGuest uGuest, decimal recharge, decimal gift,THHotel hotel);

        [OperationContract]
        void CreateMemberConQueue(TUMember uMember, int point, decimal money);

        [OperationContract]
        void CreateMemberPayQueue(TUMember uMember, decimal money);

        [OperationContract]
        void CreateGuestCheckInQueue(TUOrder order, TUGuest uGuest);

        [OperationContract]
        void CreateUnitAddQueue(TUProtocolUnit tuProtocolUnit);

        [OperationContract]
        void CreateGuestDesQueue(TUReserve model);

        [OperationContract]
        void CreateDesCancleQueue(TUReserve model);

        /// <summary>
        /// _gz_money is a float, unlike the decimal amounts elsewhere in this contract, so a
        /// decimal argument needs an explicit cast.
        /// </summary>
        [OperationContract]
        void CreateUnitConQueue(TUProtocolUnit tuProtocolUnit, float _gz_money);

        [OperationContract]
        void CreateAnomalyQueue(TRAnomaly trAnomaly, int i);

        /// <summary>
        /// Takes no arguments, so a caller cannot narrow what is sent.
        /// </summary>
        [OperationContract]
        void SendSms();
    }
}
