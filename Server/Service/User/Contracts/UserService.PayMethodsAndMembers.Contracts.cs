/*
 * Completes the IUPayMethodService contract with delete and update-or-add operations for
 * TUPayMethod records. Search, query, save and update are declared in the MemberTypesAndRoomPrices
 * contract file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.XPath;
using MELREVIO.Commons.Utils;
using MELREVIO.Commons.Utils.Dynamic;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Threading;
using MELREVIO.Server.Common.Utils.Exception;
using MELREVIO.Server.Common.Utils.Log;
using MELREVIO.Server.Common.Utils.Paging;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Utils.Security;
using MELREVIO.Server.Core.Exceptions;
using MELREVIO.Server.DataAccess.User;
using MELREVIO.Server.DataAccess.User.Impl;
using MELREVIO.Server.Models.Common.Device;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.UserMedical;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Views.BreakFastVoucher;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Hotel;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.NewModel.SysConfig.EXT;
using MELREVIO.Server.Service.User.ProtocalHandler;
using System.ServiceModel;
using MELREVIO.Server.Service.UserCenter.Facade;
using MELREVIO.Server.DataAccess.Hotel;
using MELREVIO.Server.DataAccess.Hotel.Impl;
using MELREVIO.Server.Service.Import;
using MELREVIO.Server.Models.User.Export;
using MELREVIO.Server.Service.Integration;
using MELREVIO.Server.Service.Integration.Entity;
using MELREVIO.Server.Service.Integration.Entity.ThirdPartyOrder;
using MELREVIO.Server.Service.Integration.IntegrationAdapter;
using MELREVIO.Server.Models.Import;
using MELREVIO.Server.Models.System.EXT;
using MELREVIO.Server.Service.LastMileDelivery;
using MELREVIO.Server.Services.Goods;
using MELREVIO.Server.Models.GoodsManage;
using MELREVIO.Server.DataAccess.Common.User.SQLMapDao;
using UnitMediApi;
using MELREVIO.Server.Service.NotificationCenter;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUPayMethodService
    {
        /// <summary>
        /// Returns a string where the sibling SaveUPayMethod and UpdateUPayMethod return bool, so
        /// success checks differ by operation.
        /// </summary>
        [OperationContract]
        string DeleteUPayMethod(TUPayMethod uPayMethod);

        /// <summary>
        /// The parameter type is named with its full namespace,
        /// MELREVIO.Server.Models.User.TUPayMethod, the same type the other pay method operations
        /// take through the imported Models.User namespace. The parameter name obj, unlike
        /// uPayMethod elsewhere, becomes the element name in the WCF request message, so it must
        /// match what existing clients send.
        /// </summary>
        [OperationContract]
        string UpdateorAddUPayMethod(MELREVIO.Server.Models.User.TUPayMethod obj);
    }
}
