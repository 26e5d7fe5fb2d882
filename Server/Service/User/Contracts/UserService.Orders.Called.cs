/*
 * Adds two order operations to IUOrderService: a typed search returning a list of TUOrder, and
 * UpdateUOrderJob, which takes the order and a hotel code.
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
    public partial interface IUOrderService
    {
        /// <summary>
        /// Returns typed TUOrder objects, while sibling searches such as QueryUOrder return
        /// Hashtable rows.
        /// </summary>
        [OperationContract]
        List<TUOrder> SearchUOrder(TUOrder uOrder);

        /// <summary>
        /// Differs from UpdateUOrder by the extra HotelCode argument. The parameter name, including
        /// its capital H, becomes the WCF message element name, so it must match on both sides.
        /// </summary>
        [OperationContract]
        string UpdateUOrderJob(TUOrder uOrder, string HotelCode);
    }
}
