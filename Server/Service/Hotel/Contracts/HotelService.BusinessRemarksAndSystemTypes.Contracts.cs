/*
 * Declares hotel-wide lookups (years, months, server version and identifiers), per-integration
 * system-type settings, business-remark maintenance, a link check and a police-interface setting.
 * It spreads them over five partial service interfaces. Each OperationContract method becomes a
 * request-reply operation. The partial interfaces merge with their declarations elsewhere in this
 * document, so operation names must stay unique across all of them. The integration operations
 * come in pairs over one model type: one returns a string, the other returns the model.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Core.Common;
using System.Collections;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Common;
using System.IO;
using MELREVIO.Server.Business.Hotel;
using System.Linq;
using MsgPush.Contract;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.WebService;
using System.Threading;
using MELREVIO.Server.Common.Utils.Hardware.Printer;
using MELREVIO.Server.Models.Data;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Common.Verification;
using MELREVIO.Server.Service.sysRefresh;
using MELREVIO.Server.DataAccess.Common;
using TopSdk;
using F2fPayDLL;
using MELREVIO.Server.Common.License;
using System.Net.Sockets;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Business.SysUser.Impl;
using MELREVIO.Server.Service.Jms;
using MELREVIO.Server.NewCommon.ApiPolice;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Rows come back as untyped Hashtables, so the caller reads values by key and must use the
        /// same key names as the implementation; SelectAllMonth works the same way.
        /// </summary>
        [OperationContract]
        IList<Hashtable> SelectAllYear();

        [OperationContract]
        IList<Hashtable> SelectAllMonth();

        [OperationContract]
        string ServerVersion();

        [OperationContract]
        void SaveXmlBasebussinesss(THHotel thhotel);

        /// <summary>
        /// The ItvSystem argument is serialized by value, so changes the service makes to it never
        /// reach the caller; only the returned string carries the outcome, while GetItvIsReboot
        /// returns a whole model.
        /// </summary>
        [OperationContract]
        string ThirditvSystemType(MELREVIO.Server.NewModel.Common.ItvSystem itvSystem);

        [OperationContract]
        MELREVIO.Server.NewModel.Common.ItvSystem GetItvIsReboot(MELREVIO.Server.NewModel.Common.ItvSystem apt);

        [OperationContract]
        string ThirdIpadSystemType(MELREVIO.Server.NewModel.Common.IpadSystem ipadSystem);

        [OperationContract]
        MELREVIO.Server.NewModel.Common.IpadSystem GetIpadIsReboot(MELREVIO.Server.NewModel.Common.IpadSystem ipadSystem);

        [OperationContract]
        string ThridGuestSystemType(MELREVIO.Server.NewModel.Common.GuestSystem GuestSystem);

        [OperationContract]
        MELREVIO.Server.NewModel.Common.GuestSystem GetGuestIsReboot(MELREVIO.Server.NewModel.Common.GuestSystem apt);

        [OperationContract]
        string SetApiXiezhuSystem(MELREVIO.Server.NewModel.Common.XiezhuSystem XZSystem);

        [OperationContract]
        MELREVIO.Server.NewModel.Common.XiezhuSystem GetApiXiezhuSystem(MELREVIO.Server.NewModel.Common.XiezhuSystem apt);

        [OperationContract]
        string GetServerBPID();

        [OperationContract]
        Hashtable GetOpenABHotel();
    }

    public partial interface IHBusinessRemarkService
    {
        /// <summary>
        /// Search returns typed THBusinessRemark objects, while Query returns Hashtable rows for
        /// the same filter model; delete, update and save report their outcome only as a string.
        /// </summary>
        [OperationContract]
        List<THBusinessRemark> SearchHBusinessRemark(THBusinessRemark hBusinessRemark);

        [OperationContract]
        IList<Hashtable> QueryHBusinessRemark(THBusinessRemark hBusinessRemark);

        [OperationContract]
        string DeleteHBusinessRemark(THBusinessRemark hBusinessRemark);

        [OperationContract]
        string UpdateHBusinessRemark(THBusinessRemark hBusinessRemark);

        [OperationContract]
        string SaveHBusinessRemark(THBusinessRemark hBusinessRemark);
    }

    public partial interface IHLinkService
    {
        [OperationContract]
        bool IsSingleToLink();
    }

    public partial interface INaviGationService
    {
        [OperationContract]
        string ThridNaviGationSystemType(MELREVIO.Server.NewModel.Common.NaviGationSystem navigationsystem);

        [OperationContract]
        NaviGationSystem GetNavigationSystem(MELREVIO.Server.NewModel.Common.NaviGationSystem navigationsystem);
    }

    public partial interface IPoliceService
    {
        /// <summary>
        /// Takes the ShuZhouApiPoliceType model and replies with a string, while the getter below
        /// needs no argument and returns the model itself.
        /// </summary>
        [OperationContract]
        string setShuzhouApiPoliceType(ShuZhouApiPoliceType shuzhouApipolice);

        [OperationContract]
        ShuZhouApiPoliceType GetShuzhouApiPoliceType();
    }
}
