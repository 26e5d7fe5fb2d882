/*
 * Declares operations on three partial WCF contracts: IHotelService gains a call returning a
 * Hashtable, a set and a get for LockMobileSystem records, a list of type names, a config setter
 * and three void send calls; INaviGationService gains one request; IPoliceService gains a config
 * reader and a name lookup. Setconfig takes the same policetype and hotelcode pair that Getconfig
 * takes, plus the ApiPoliceType that Getconfig returns, so a caller must use matching keys on
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using System.ServiceModel;
using System.Xml;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using MELREVIO.Server.Core.Common.Utils;
using QuartzTest.Job;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Common.TongFangInter;
using MELREVIO.Server.NewModel.Room;
using AopSdk;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.NewModel.HotelConsum;
using MELREVIO.Server.NewCommon.Common.Utils;
using MELREVIO.Server.Models.Utils;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MELREVIO.Server.Service.Hotel.IService;
using MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.Common.ApiData;
using MELREVIO.Server.Business.FacadeBusiness;
using MELREVIO.Server.NewCommon.Common.LogBll;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Returns a non-generic Hashtable, so keys and values reach the caller typed as object and
        /// must be cast.
        /// </summary>
        [OperationContract]
        System.Collections.Hashtable GetServerBCutKey();

        [OperationContract]
        string setApiLockMobileSystem(NewModel.Common.LockMobileSystem apt);

        /// <summary>
        /// The get takes a LockMobileSystem and returns one, so a caller sends a record rather than
        /// separate key arguments, while the set returns a string.
        /// </summary>
        [OperationContract]
        NewModel.Common.LockMobileSystem GetApiLockMobileSystem(NewModel.Common.LockMobileSystem apt);

        [OperationContract]
        List<string> GetGongAnTypes();

        [OperationContract]
        bool Setconfig(string policetype, string hotelcode, ApiPoliceType apipoliceconfig);

        /// <summary>
        /// The three send operations share one signature and are void without IsOneWay, so each
        /// caller blocks until the service returns and sees any fault it raises.
        /// </summary>
        [OperationContract]
        void sendGuestinfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests);

        [OperationContract]
        void sendCancleCheckOutInfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests);

        [OperationContract]
        void sendCheckOutInfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests);
    }

    public partial interface INaviGationService
    {
        /// <summary>
        /// Room and card numbers travel as strings beside an enum and a free method string, and the
        /// only outcome returned is a bool.
        /// </summary>
        [OperationContract]
        bool RequestNaviGationSystem(string hotelcode, string roomno,string cardno, NaviGationSystemTypeEnum type, string method);
    }

    public partial interface IPoliceService
    {
        [OperationContract]
        ApiPoliceType Getconfig(string policetype, string hotelcode);

        [OperationContract]
        string GetHaveconfigName(string hotelcode);
    }
}
