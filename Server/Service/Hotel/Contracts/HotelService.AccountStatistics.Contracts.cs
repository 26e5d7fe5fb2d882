/*
 * Adds one operation, GetAllianceAccStat, to IHotelService. It takes a relaCode string and returns
 * an AccStatData. Like every OperationContract member, both the string and the AccStatData are
 * serialized across the WCF boundary, so AccStatData must be serializable by the contract's
 * serializer for the call to succeed.
 */
using System;
using MELREVIO.Server.Service;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Server.Models.Account;
using MELREVIO.Server.Models.BaseData;
using MELREVIO.Server.Models.AutoCharging;
using MELREVIO.Server.Models.Basics;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelBaseData;
using MELREVIO.Server.Models.ICBC;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.IntegralSettlement;
using MELREVIO.Server.Models.NewModel;
using MELREVIO.Server.Models.PosManage;
using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Models.SysConfig;
using MELREVIO.Server.Models.AR;
using MELREVIO.Server.Models.UnitArrearsFee;
using MELREVIO.Server.Models.Update;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.AutoCharging.Impl;
using MELREVIO.Server.Service.BaseData;
using MELREVIO.Server.Service.Basics;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.HotelBaseData;
using MELREVIO.Server.Service.IBIZSETTLEMENT;
using MELREVIO.Server.Service.ICBCBIZ;
using MELREVIO.Server.Service.IntegralSettlement;
using MELREVIO.Server.Service.PosManage;
using MELREVIO.Server.Service.Print;
using MELREVIO.Server.Service.Report;
using MELREVIO.Server.Service.SysConfig;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.HotelBaseData.Impl;
using MELREVIO.Server.Service.ICBCBIZ.Impl;
using MELREVIO.Server.Service.IntegralSettlement.Impl;
using MELREVIO.Server.Service.SysHz;
using MELREVIO.Server.Service.PosManage.Impl;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using System.Collections.Generic;
using MELREVIO.Server.Service.Interface;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// The relaCode string is the only input. The contract itself checks nothing, so an empty
        /// or null value is passed to the implementation as it is.
        /// </summary>
        [OperationContract]
        AccStatData GetAllianceAccStat(string relaCode);
    }
}
