/*
 * Declares operations on six partial WCF contracts: update, delete, update-or-add and summary on
 * IHShiftService, delete and save on IHXmlUpdownService, two IHotelService calls, and create,
 * read, update and delete sets for THMessage, THAccountBook and THGuestcontrol records. The
 * message, account book and guest-control contracts report each write as a bool, while the shift
 * writes return strings. Because every interface is partial, its members merge with the parts
 * declared elsewhere, so operation names must stay unique per contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Config;
using MELREVIO.Server.Business.Config.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.Hotel.Parameter;
using MELREVIO.Server.Business.Hotel.Parameter.Impl;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Business.Sys.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Config;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using Quartz.Job.oracle;
using MELREVIO.Server.Service.MobilePay.Request;
using MELREVIO.Server.Service.MobilePay.BusinessLogic;
using MobilePayService.Message.Responses;
using Alipay;
using WxPayAPI;
using MELREVIO.Network;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using MELREVIO.Server.Models;
using MELREVIO.Server.Service.Common.Converter;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHShiftService
    {
        [OperationContract]
        string UpdateHShift(THShift hShift);

        [OperationContract]
        string DeleteHShift(THShift hShift);

        [OperationContract]
        string UpdateorAddHShift(THShift hShift);

        /// <summary>
        /// Takes a THAccounts, not a THShift, and returns a single Hashtable whose values reach the
        /// caller typed as object.
        /// </summary>
        [OperationContract]
        Hashtable QueryHShiftSummary(THAccounts hAccount);
    }

    public partial interface IHXmlUpdownService
    {
        /// <summary>
        /// WCF routes calls by the exact name DelteHXmlUpdown, so renaming it changes the contract
        /// and breaks existing clients.
        /// </summary>
        [OperationContract]
        bool DelteHXmlUpdown(THXmlUpdown hXmlUpdown);

        /// <summary>
        /// Besides the record it takes a BusinessType and five strings, with islink passed as a
        /// string rather than a bool; it is void without IsOneWay, so the caller waits for
        /// completion.
        /// </summary>
        [OperationContract]
        void SaveHXmlUpdown(THXmlUpdown hXmlUpdown, BusinessType yt, string action, string whereid, string whereparame1, string whereparame2, string islink);
    }

    public partial interface IHotelService
    {
        [OperationContract]
        string SaveYserverClicent(THYserverClicent obj);

        [OperationContract]
        DateTime GetDateTime();
    }

    public partial interface IHMessageService
    {
        [OperationContract]
        List<THMessage> SearchHMessage(THMessage hMessage);

        [OperationContract]
        bool DeleteHMessage(THMessage hMessage);

        [OperationContract]
        bool UpdateHMessage(THMessage hMessage);

        [OperationContract]
        bool SaveHMessage(THMessage hMessage);
    }

    public partial interface IHAccountBookService
    {
        [OperationContract]
        bool UpdateHAccountBook(THAccountBook hMessage);

        /// <summary>
        /// UpdateHAccountBook and UpdateTHAccountBookNew take the same THAccountBook and both
        /// return bool, yet remain two distinct operations to clients.
        /// </summary>
        [OperationContract]
        bool UpdateTHAccountBookNew(THAccountBook hMessage);

        [OperationContract]
        bool InsertHAccountBook(THAccountBook hMessage);

        [OperationContract]
        bool DeleteHAccountBook(THAccountBook hMessage);

        /// <summary>
        /// Paged like SearchHShift, taking a PageUtil and returning Page&lt;THAccountBook&gt;.
        /// </summary>
        [OperationContract]
        Page<THAccountBook> SearchHAccountBook(THAccountBook hMessage, PageUtil pageUtil);
    }

    public partial interface IHGuestcontrolService
    {
        [OperationContract]
        List<THGuestcontrol> SearchGuestcontrol(THGuestcontrol thguest);

        [OperationContract]
        bool UpdateGuestcontrol(THGuestcontrol thguestcontrol);

        [OperationContract]
        bool InsertGuestcontrol(THGuestcontrol thguestcontrol);

        [OperationContract]
        bool DeleteGuestcontrol(THGuestcontrol thguestcontrol);
    }
}
