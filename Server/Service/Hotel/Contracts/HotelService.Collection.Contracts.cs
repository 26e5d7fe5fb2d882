/*
 * Adds a member-linked collection save to IHAccounts, and a third-party collection entry to
 * IHotelService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.Base;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.AttributeUtils;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Dao.Base;
using MELREVIO.Server.Dao.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Base;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Messages;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Sms;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// Sends the account and member models together; changes the service makes to them are not
        /// returned, only the string outcome.
        /// </summary>
        [OperationContract]
        string SaveCollectionHAccounts(THAccounts hAccounts,TUMember uMember);
    }

    public partial interface IHotelService
    {
        /// <summary>
        /// Money is a decimal and score an int; t_hirdorder is the caller's order key.
        /// </summary>
        [OperationContract]
        string SaveConllection_third(TUMember member, decimal money, int score, string t_hirdorder);
    }
}
