/*
 * Declares two WCF service contracts as partial interfaces. One part adds operations to
 * IUUserService for order processing, level and template lookups, template editing, mass SMS
 * sending and a server address query. The other adds search, paged search, delete and update to
 * IUParkingManagementService. Because the interfaces are partial, these members merge with those
 * declared for the same interfaces in the other contract files into one contract each. Every
 * operation name must therefore stay unique across all parts, since WCF rejects two operations
 * with the same name in one contract unless a distinct Name is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using System.Data;
using MELREVIO.Server.Models;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Core.Data.NHibernate;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.Breakfast;
using MELREVIO.Server.Models.Interface.Operate;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Area;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Counts;
using MELREVIO.Server.Models.Student;
using MELREVIO.Server.Models.Schedule;
using System.IO;
using MELREVIO.Server.Models.FoodSupplies;
using MELREVIO.Server.Models.Maintain;
using MELREVIO.Server.Models.Procurement;
using System.ServiceModel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.Guest;
using MELREVIO.Server.Models.ResPosType;
using MELREVIO.Server.Models.SyncOrder;
using MELREVIO.Server.Component.Log;
using MELREVIO.Server.Models.BreakfastOrder;
using System.Configuration;
using System.Collections;
using MELREVIO.Server.Component.Payment;
using MELREVIO.Server.NewModel.Sms;
using System.Runtime.Serialization.Json;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Common.CacheManager;
using MELREVIO.Server.Common.CacheManager.Models;
using MELREVIO.Server.Common.Utils;
using System.Web.Script.Serialization;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        /// <summary>
        /// Returns void but is not marked IsOneWay, so under WCF's default request-reply pattern
        /// the caller still waits for the call to finish and receives any fault.
        /// </summary>
        [OperationContract]
        void OperationPrecess(TUOrder order);

        [OperationContract]
        void OperLockMobile(TUOrder order);

        [OperationContract]
        List<LevelInfo> SearchFirstType(LevelInfo Info);

        [OperationContract]
        List<LevelInfo> SearchSecondType(LevelInfo Info);

        [OperationContract]
        List<TempletFunInfo> SearchTempletFunInfo(TempletFunInfo Info);

        [OperationContract]
        Page<MyTemplate> SearchMyTemplateList(MyTemplate myTemplate, PageUtil pageUtil);

        [OperationContract]
        MyTemplate GetMyTemplateByid(string id);

        [OperationContract]
        ComTemplate GetComTemplateByid(string id);

        [OperationContract]
        Page<ComTemplate> SearchCommTemplateList(ComTemplate myTemplate, PageUtil pageUtil);

        [OperationContract]
        string DeleteMyTemplate(string id);

        [OperationContract]
        string AddOrEditTemplate(MyTemplate myTemplate);

        [OperationContract]
        string EditMyTemplate(MyTemplate myTemplate);

        /// <summary>
        /// Takes the message body and the full member list in one call, so the whole recipient list
        /// is serialized into a single request message and must fit within the binding's configured
        /// message size limits.
        /// </summary>
        [OperationContract]
        string SendMassSms(MessBodyInfo messBodyInfo, List<TUMember> tumeber);

        /// <summary>
        /// The string-to-string dictionary is serialized by WCF as a collection of key-value pairs.
        /// </summary>
        [OperationContract]
        Dictionary<string, string> GetServerBIpAndPort();
    }

    public partial interface IUParkingManagementService
    {
        [OperationContract]
        List<TUParkingManagement> SearchParkingManagement(TUParkingManagement ParkingManagementModel);

        [OperationContract]
        Models.Utils.Page<TUParkingManagement> SearchParkingManagementPage(TUParkingManagement ParkingManagementModel, PageUtil page);

        [OperationContract]
        bool DeleteParkingManagement(TUParkingManagement ParkingManagementModel);

        [OperationContract]
        bool UpdateParkingManagement(TUParkingManagement ParkingManagementModel);
    }
}
