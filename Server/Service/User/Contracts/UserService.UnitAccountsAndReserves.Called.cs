/*
 * Adds a medi save operation to IUnitMediService and reserve search operations to
 * IUReserveService, both WCF contracts implemented by UserService.
 */
using MELREVIO.Server.Business.Data.Hotel.Query;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Helper;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Helper.Text;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.Sys.Impl;
using log4net;
using MsgPush.Contract;
using Quartz;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using System.Transactions;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewService;
using MELREVIO.Server.Service.Sys;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUnitMediService
    {
        /// <summary>
        /// Saves the TUMedi together with its list of TUMedRakeBack price rows in one call and
        /// returns a string.
        /// </summary>
        [OperationContract]
        string UpdateorAddUMedi(TUMedi medi, List<TUMedRakeBack> mediPriceList);
    }

    public partial interface IUReserveService
    {
        [OperationContract]
        List<TUReserve> SearchUReserve(TUReserve uReserve);

        /// <summary>
        /// WCF sends the out list back to the client as a second reply value beside the returned
        /// page.
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUReservePage_ww(TUReserve uReserve, PageUtil pageUtil, out List<Hashtable> u_roomlist);
    }
}
