/*
 * Declares reservation and room lookups on IUUserService and most of the order operations on
 * IUOrderService. The order operations comprise typed searches returning TUOrder lists, untyped
 * Hashtable queries, and report-style queries returning TodayYLOrder, FJOrderModel and
 * CheckInOrderTotal lists. They also include a paged query and delete, update and save operations
 * that each return a string.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Support;
using MELREVIO.Server.Service.Repair;
using MELREVIO.Server.Service.Tms;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Support;
using MELREVIO.Server.Models.Repair;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Share;
using MELREVIO.Server.Models.Work;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Business.Interfaces.Support;
using MELREVIO.Server.Business.Interfaces.User;
using MELREVIO.Server.Business.Interfaces.Room;
using MELREVIO.Server.Business.Interfaces.Hotel;
using MELREVIO.Server.Business.Interfaces.Work;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Exception;
using MELREVIO.Server.DataAccess.BusinessDataAccessFacade;
using System.Collections;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Room;
using System.Linq;
using QuartzJob.job;
using MELREVIO.Server.Business.Interfaces.Share;
using MELREVIO.Server.Service.Card;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.User;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        [OperationContract]
        SelectReserveRoom GetRerserveRoomInfo(TUReserve rerserve);

        /// <summary>
        /// Looks up guests by a relano string alone and returns TuGuestByRoom entries, the same
        /// type that SendXiezhuInfoByBatch accepts.
        /// </summary>
        [OperationContract]
        IList<TuGuestByRoom> GetGuestInfoByRoom(string relano);

        [OperationContract]
        IList<Hashtable> SelectYLRoom(TUOrder uOrder);
    }

    public partial interface IUOrderService
    {
        [OperationContract]
        IList<Hashtable> SearchAllOrderRela(TUOrder uOrder);

        /// <summary>
        /// Shares its signature with SearchUOrder, taking a TUOrder and returning a list of
        /// TUOrder, so only the operation name tells them apart on the wire.
        /// </summary>
        [OperationContract]
        List<TUOrder> LS_SearchUOrder(TUOrder uOrder);

        [OperationContract]
        IList<Hashtable> QueryUOrder(TUOrder uOrder);

        [OperationContract]
        IList<TodayYLOrder> SelectTodayYLOrder(TUOrder uOrder);

        [OperationContract]
        IList<FJOrderModel> SelectFjOrder(TUOrder uOrder);

        [OperationContract]
        IList<CheckInOrderTotal> SelectCheckInOrderTotal(TUOrder uOrder);

        /// <summary>
        /// Paged counterpart of the Hashtable queries: PageUtil chooses the page and the Page wraps
        /// the rows.
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUOrderAcc(TUOrder uOrder, PageUtil pageUtil);

        [OperationContract]
        string DeleteUOrder(TUOrder uOrder);

        [OperationContract]
        string UpdateUOrder(TUOrder uOrder);

        [OperationContract]
        string SaveUOrder(TUOrder uOrder);
    }
}
