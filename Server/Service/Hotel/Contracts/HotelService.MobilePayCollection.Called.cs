/*
 * Declares one payment-collection operation on the partial IHAccounts contract for a
 * THUnitAccount. It follows the same trailing parameter order as UnitWeChatMicroPayCollection on
 * IHAccounts and as WeChatMicroPayCollection and AliF2FCollection on IHotelService: an authCode
 * string, then a nullable decimal amount. Keeping that order identical lets a caller switch
 * between the four with little change.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.DataSource;
using MELREVIO.Server.Common.SaaSConfig;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Log.Utils;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Hotel.ETemplate;
using MELREVIO.Server.Models.Hotel.Extend;
using MELREVIO.Server.Models.Hotel.TypeConstants;
using MELREVIO.Server.Models.Hotel.Utils;
using MELREVIO.Server.Models.MemberPrice;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Room.Exceptional;
using MELREVIO.Server.Models.Sale;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon.Common;
using MELREVIO.Server.NewCommon.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewModel.BaseInfo;
using MELREVIO.Server.NewModel.PerSonel;
using MELREVIO.Server.NewModel.Room;
using MELREVIO.Server.NewModel.RoomStatus;
using MELREVIO.Server.NewModel.SystemMaintenance;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Call400;
using MELREVIO.Server.Service.CloudData;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Authority;
using MELREVIO.Server.Service.FaceSn;
using MELREVIO.Server.Service.InvoiceCallHotel;
using MELREVIO.Server.Service.LdTob.Account;
using MELREVIO.Server.Service.LdTob.BaseInfo;
using MELREVIO.Server.Service.LdTob.BusinessAdministration;
using MELREVIO.Server.Service.LdTob.EnterpriseManagement;
using MELREVIO.Server.Service.LdTob.LinkageWebSite;
using MELREVIO.Server.Service.LdTob.ManYunInvoice;
using MELREVIO.Server.Service.LdTob.MemberRegulation;
using MELREVIO.Server.Service.LdTob.PayItemActivity;
using MELREVIO.Server.Service.LdTob.Risk;
using MELREVIO.Server.Service.LdTob.SupplierManagement;
using MELREVIO.Server.Service.MachineCard;
using MELREVIO.Server.Service.MemberPrice;
using MELREVIO.Server.Service.RenewKey;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sale;
using MELREVIO.Server.Service.SaleSynch;
using MELREVIO.Server.Service.ThirdPlatformOrder;
using MELREVIO.Server.Service.Token;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.VideoPlay;
using Quartz.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// amount is a nullable decimal, so a request can carry no amount, and the service then
        /// receives null rather than zero. String and string are the same type, so the return
        /// matches the other collection operations.
        /// </summary>
        [OperationContract]
        String UnitAliF2FCollection(THUnitAccount hUnitAccounts, string authCode, decimal? amount);
    }
}
