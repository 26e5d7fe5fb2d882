/*
 * Adds one operation to IHotelService, implemented by HotelService. All partial declarations of
 * IHotelService merge into one WCF contract, and WCF refuses to load a contract with two
 * operations of the same name, so this name must stay unique across them. The operation returns a
 * single AccStatData object rather than a list or Hashtable rows.
 */
using log4net;
using System.Data;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Common;
using System;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Business.GenPKey;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Room;
using MELREVIO.Common;
using MELREVIO.Server.Models.YuHan;
using log4net.Repository.Hierarchy;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Comm;
using Quartz;
using System.Web;
using MELREVIO.Server.Service.Web;
using TopSdk.Qimen;
using TopSdk;
using MELREVIO.Server.Service.StructDto;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common.Utils;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;
using MELREVIO.Server.Models.Log;
using zxing;
using msgpush;
using MELREVIO.Server.Models.Parameter;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Business.Parameter;
using MELREVIO.Server.Models.User.TUSetOutTemp;
using MELREVIO.Server.Business.Account;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Core.Common;
using Quartz.AdoJobStore;
using MELREVIO.Server.NewModel.Base.Spread;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Err;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Hotel.Dao;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Core.Cache;
using MELREVIO.Server.Models.SessionData;
using MELREVIO.Server.Business.User.User;
using MELREVIO.Server.Models.CA.Model;
using MELREVIO.Server.Business.User.TUCheckInLog;
using MELREVIO.Server.Business.Account.THAccountAndAccStatData;
using MELREVIO.Server.Service.Common.Order;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.Common.Utils;
using System.Xml.Serialization;
using MELREVIO.Server.Models.BillRelated;
using MELREVIO.Server.Models.Hotel.HotelWaiterServe;
using MELREVIO.Server.NewModel.Hotel.Help;
using MELREVIO.Server.NewModel.Hotel.Model;
using MELREVIO.Server.Models.Message;
using MELREVIO.Server.Models.Hotel.HotelPhone;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// All three inputs are strings: relaCode, hotelCode, and cancelAuto, which is sent as text
        /// rather than a bool. Callers must therefore send exactly the text values the
        /// implementation compares against, because the contract cannot enforce them. Adding a
        /// parameter here changes the request message, and existing clients keep sending the old
        /// shape until their proxies are regenerated.
        /// </summary>
        [OperationContract]
        AccStatData GetUnionAccStat(string relaCode, string hotelCode, string cancelAuto);
    }
}
