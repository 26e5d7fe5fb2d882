/*
 * Adds two refund operations to the partial IHotelService contract. Both take an account, an
 * optional amount and a remark.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess.Common.Vo;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        [OperationContract]
        string WeChatPayRefund(THAccounts hAccounts, decimal? amount, string remark);

        /// <summary>
        /// Has the same parameters as WeChatPayRefund, so only the operation name tells the two
        /// apart.
        /// </summary>
        [OperationContract]
        string AliPayRefund(THAccounts hAccounts, decimal? amount, string remark);
    }
}
